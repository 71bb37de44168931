/*
 * Collects a crystal on Player contact by playing the collect sound, hiding crystal and showing
 * crystalUI.
 */
using UnityEngine;

public class CoinCollect : MonoBehaviour
{
    public GameObject crystal;
    public GameObject crystalUI;

    private SoundEffectsManager soundEffectsManager;

    void Awake()
    {
        soundEffectsManager = GameObject.FindGameObjectWithTag("SFX").GetComponent<SoundEffectsManager>();
    }

    private void OnTriggerEnter2D(Collider2D other) 
    {
        // Nothing here disables the trigger itself, so each new Player entry repeats the sound and
        // the SetActive calls.
        if (other.CompareTag("Player"))
        {
            SoundEffectsManager.instance.PlaySFX(soundEffectsManager.collectCrystal);
            crystal.SetActive(false);
            crystalUI.SetActive(true);
        }
    }
}
