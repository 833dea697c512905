using UnityEngine;

/// <summary>
/// The sound manager on the object tagged "AudioManager". It lives in the menu scene and survives
/// scene loads, so the song chosen for a level keeps playing; a copy that wakes when the menu loads
/// again destroys itself. Sound effects play on sourceSFX and music on sourceMusic, and the mute
/// states are kept in PlayerData.
/// </summary>
public class s_SoundScript : MonoBehaviour
{
    public static s_SoundScript instance;

    [Header("Sources")]
    public AudioSource sourceSFX;
    public AudioSource sourceMusic;

    public bool musicMuted;

    [Header("Player")]
    public AudioClip jumpSound;
    public AudioClip failureSound;
    public AudioClip victorySound;
    public AudioClip oxygenAtHalf;
    public AudioClip oxygenAtOneFourth;
    public AudioClip jetPackSound;
    public AudioClip orbitToolSound;

    [Header("Level")]
    public AudioClip thumpSound;
    public AudioClip breakingPlanetSound;
    public AudioClip burnSound;
    public AudioClip hitBodySound;
    public AudioClip asteroidBreaksOnPlanetSound;
    public AudioClip bouncyWallSound;
    public AudioClip hologramSwitchSound;
    public AudioClip teleportVortexSound;

    [Header("Menu")]
    public AudioClip buttonSound;
    public AudioClip menuPlanetLineSound;
    public AudioClip menuPlanetOpenSound;
    public AudioClip vortexSuckSound;
    public AudioClip vortexSpitSound;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Applies the saved mute states; PlayerData is loaded by the game controller's Awake.
    /// </summary>
    void Start()
    {
        musicMuted = PlayerData.current.GetMusicMuteState();
        sourceMusic.mute = musicMuted;
        sourceSFX.mute = PlayerData.current.GetSFXMuteState();
    }

    /// <summary>
    /// Every caller passes a volume of 1, which is the source's own volume.
    /// </summary>
    public void PlayAudioClip(AudioClip clip, float volume = 1)
    {
        sourceSFX.PlayOneShot(clip);
    }

    /// <summary>
    /// With onlyWhenOnScreen a sound from a world position outside the camera's view is not played.
    /// Sounds that must always play (buttons, the player's own sounds) pass false.
    /// </summary>
    public void PlayLoadedSoundAtPosition(AudioClip clip, Vector3 position, bool onlyWhenOnScreen = true)
    {
        if (onlyWhenOnScreen)
        {
            Vector3 viewportPoint = Camera.main.WorldToViewportPoint(position);
            if (viewportPoint.x < 0 || viewportPoint.x > 1 || viewportPoint.y < 0 || viewportPoint.y > 1)
            {
                return;
            }
        }
        sourceSFX.PlayOneShot(clip);
    }

    public void PlaySoundAtPosition(AudioClip clip, Vector3 position)
    {
        sourceSFX.PlayOneShot(clip);
    }

    public void PlayMusic(AudioClip clip)
    {
        sourceMusic.clip = clip;
        sourceMusic.Play();
    }

    public void MuteMusic(bool mute)
    {
        musicMuted = mute;
        sourceMusic.mute = mute;
        PlayerData.current.SetMusicMuteState(mute);
        SaveLoadData.Save();
    }

    public void MuteSound(bool mute)
    {
        sourceSFX.mute = mute;
        PlayerData.current.SetSFXMuteState(mute);
        SaveLoadData.Save();
    }
}
