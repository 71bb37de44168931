/*
 * Advances to the next scene when the player enters this trigger, but only while both crystal UI
 * objects are active. A level-complete sound plays first. A timer that counts up each frame spaces
 * out repeated entries.
 */
using UnityEngine;

public class OpenDoor : MonoBehaviour
{
    public GameObject crystalUI, crystalUI2, sceneManager;
    float interval = 0.1f, timer;
    SoundEffectsManager soundEffectsManager;

    void Awake()
    {
        soundEffectsManager = GameObject.FindGameObjectWithTag("SFX").GetComponent<SoundEffectsManager>();
    }

    void Update()
    {   
        timer += Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Crystal collection is read from the active state of the UI objects, so the door stays
        // shut until both are shown.
        if (crystalUI.activeSelf && crystalUI2.activeSelf)
        {
            // Entries within 0.1 s of the previous advance, or of start, are ignored, so NextScene
            // is not called twice in quick succession.
            if (other.CompareTag("Player") && (timer >= interval))
            {   
                timer = 0f;
                SoundEffectsManager.instance.PlaySFX(soundEffectsManager.levelComplete);
                sceneManager.GetComponent<SceneController>().NextScene();
            }   
        }
    }
}
