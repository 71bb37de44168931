/*
 * Holds the game's audio clips and one AudioSource. Other scripts play clips through the static
 * instance.
 */
using UnityEngine;

public class SoundEffectsManager : MonoBehaviour
{
    public static SoundEffectsManager instance;

    public AudioSource SFX;

    public AudioClip sheepHurt;
    public AudioClip sheepDie;
    public AudioClip pigHurt;
    public AudioClip pigDie;
    public AudioClip cowHurt;
    public AudioClip cowDie;
    public AudioClip laserShooting;
    public AudioClip collectCrystal;
    public AudioClip buttonPress;
    public AudioClip levelComplete;
    public AudioClip hit1;
    public AudioClip hit2;
    public AudioClip onHit;
    public AudioClip landing;
    public AudioClip alexHurt;
    public AudioClip snakeDie;
    public AudioClip bearHurt;
    public AudioClip bearDie;
    public AudioClip frogHurt;
    public AudioClip frogDie;
    public AudioClip metalHit;
    public AudioClip win;
    public AudioClip gameOver;
    public AudioClip winBGM;
    public AudioClip select;
    public AudioClip treeBranch;

    /// <summary>
    /// The first manager to wake becomes instance and is kept across scene loads. Any later copy,
    /// such as one in a reloaded scene, destroys its own GameObject, so playback goes through the
    /// first one's AudioSource.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            // The first instance
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            //  keep the first instance of the SFX manager
            // and destroy any subsequent ones.
            Destroy(gameObject); 
        }
    }

    public void PlaySFX(AudioClip clip)
    {
        // PlayOneShot lets clips overlap instead of replacing one another on the source.
        SFX.PlayOneShot(clip);
    }

}
