/*
 * Makes a crystal follow target while target is active and lets it be collected once target is
 * inactive. Every frame, Update checks target. When target is active it hides VFX, halves the x
 * and y scale and copies target's position; otherwise it shows VFX and restores the stored scale.
 * The trigger collects only while target is inactive.
 */
using UnityEngine;

public class CoinFollow : MonoBehaviour
{
    public GameObject target;
    public GameObject crystal;
    public GameObject crystalUI;
    public GameObject VFX;

    private Vector3 initialLocalScale;

    private SoundEffectsManager soundEffectsManager;

    void Awake()
    {
        soundEffectsManager = GameObject.FindGameObjectWithTag("SFX").GetComponent<SoundEffectsManager>();
        // Captured before Update ever changes the scale, so restoring always returns to the size
        // set in the scene.
        initialLocalScale = transform.localScale; // Store initial scale
    }

    private void OnTriggerEnter2D(Collider2D other) 
    {
        // Contact does nothing while the crystal is still riding on target.
        if(!target.activeSelf && other.CompareTag("Player"))
        {
            crystal.SetActive(false);
            crystalUI.SetActive(true);
            SoundEffectsManager.instance.PlaySFX(soundEffectsManager.collectCrystal);
        }
    }

    private void Update() 
    {
        if(target.activeSelf)
        {
            VFX.SetActive(false);
            // Rebuilt from the stored scale each frame instead of multiplied, so it stays at half
            // rather than shrinking every frame; z is kept.
            transform.localScale = new Vector3(initialLocalScale.x * 0.5f, initialLocalScale.y * 0.5f, initialLocalScale.z);
            transform.position = target.transform.position;
        }
        else if(!target.activeSelf)
        {
            VFX.SetActive(true);
            // Position is no longer copied here, so the crystal stays where target was last seen.
            transform.localScale = initialLocalScale;
        }
    }
}
