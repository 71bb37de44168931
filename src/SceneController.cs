/*
 * Scene navigation by build index or by name, called from outside this class. NextScene also plays
 * the select clip.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneController : MonoBehaviour
{
    private SoundEffectsManager soundEffectsManager;
    void Awake()
    {
        soundEffectsManager = GameObject.FindGameObjectWithTag("SFX").GetComponent<SoundEffectsManager>();
    }
    public void NextScene()
    {
        // Adds one to the build index, so scene 2 leads to scene 3 in build settings order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

        // LoadScene completes on a later frame, so this line still runs. The clip plays on the
        // sound manager that survives scene loads.
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.select);
    }

    public void PreviousScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
        
    }

    public void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
