using UnityEngine;

/// <summary>
/// Plays each of the game's sounds once on its AudioSource, whose own clip is the music. Every scene
/// holds one; the first is kept across loads and a later copy destroys itself.
/// </summary>
public class SoundManager : MonoBehaviour {

    public static SoundManager Instance;

    [SerializeField]
    private AudioClip buttonSound, arjunaDeath, arjunaHurt, shrineHit, shrineShield, shrineHeal;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlayButtonSound()
    {
        audio.PlayOneShot(buttonSound);
    }

    public void PlayArjunaDeath()
    {
        audio.PlayOneShot(arjunaDeath);
    }

    public void PlayArjunaHurt()
    {
        audio.PlayOneShot(arjunaHurt);
    }

    public void PlayShrineHit()
    {
        audio.PlayOneShot(shrineHit);
    }

    public void PlayShrineShield()
    {
        audio.PlayOneShot(shrineShield);
    }

    public void PlayShrineHeal()
    {
        audio.PlayOneShot(shrineHeal);
    }
}
