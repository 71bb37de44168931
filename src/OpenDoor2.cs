/*
 * Advances to the next scene when the player enters this trigger, provided all four crystal UI
 * objects are active. A level-complete sound plays first. A frame timer keeps two close entries
 * from each triggering the advance.
 */
using UnityEngine;

public class OpenDoor2 : MonoBehaviour
{
    public GameObject crystalUI, crystalUI2, crystalUI3, crystalUI4, sceneManager;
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
        // All four indicators must be active; if any one is inactive, the door ignores the player
        // entirely.
        if (crystalUI.activeSelf && crystalUI2.activeSelf && crystalUI3.activeSelf && crystalUI4.activeSelf)
        {
            // Requires at least 0.1 s since the last advance or since start, which spaces out
            // repeated scene changes.
            if (other.CompareTag("Player") && (timer >= interval))
            {   
                timer = 0f;
                SoundEffectsManager.instance.PlaySFX(soundEffectsManager.levelComplete);
                sceneManager.GetComponent<SceneController>().NextScene();
            }   
        }
    }
}
