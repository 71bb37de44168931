/*
 * Keeps one canvas across scene loads. The first instance is stored and marked DontDestroyOnLoad.
 * Any later copy, such as one loaded with a new scene, destroys itself.
 */
using UnityEngine;

public class PersistCanvas : MonoBehaviour
{
    public static PersistCanvas instance;

    void Awake()
    {
        if (instance == null)
        {   
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
}
