/*
 * Holds the particle and audio hooks for a gacha animation. Its public methods start or pause
 * particles, play one-shot clips, set the gift animator's disappear flag and hand off to the
 * animation controller to give the gift. Start finds the sound script by tag, stores this
 * component in the static instance, fills missing audio sources from the object's own AudioSources
 * and mutes both when music is muted. For chest gachas it then sends playback to the sound
 * script's SFX source.
 */
using UnityEngine;

public class s_GatchaAnimation : MonoBehaviour
{
    public static s_GatchaAnimation instance;
    public ParticleSystem teleportParticle;
    public ParticleSystem spawnerParticle;
    public AudioClip gatchaSound;
    public AudioClip chestClose;
    public Animator giftAnimator;
    public s_GatchaAnimationController gachaAnimCont;
    public AudioSource gatchaIdleAudioSource;
    public AudioSource gatchaAudioSource;
    public s_SoundScript soundScript;
    public bool isChestGacha;

    // Start is called before the first frame update
    void Start()
    {
        soundScript = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<s_SoundScript>();
        // The static instance points to whichever component ran Start last.
        instance = this;
        AudioSource[] sources = GetComponents<AudioSource>();
        
        // The component's AudioSources are assigned by order when either field was left unset,
        // which needs at least two sources on the object.
        if (gatchaIdleAudioSource == null || gatchaAudioSource == null)
        {
            gatchaIdleAudioSource = sources[0];
            gatchaAudioSource = sources[1];
        }

        if (soundScript != null && soundScript.musicMuted)
        {
            // Muting happens before the chest redirect below, so the SFX source that replaces
            // gatchaAudioSource keeps its own mute state.
            gatchaAudioSource.mute = true;
            gatchaIdleAudioSource.mute = true;
        }

        if (isChestGacha)
        {
            // Reads soundScript without the null check used above, so chest gachas need the tagged
            // audio manager.
            gatchaAudioSource = soundScript.sourceSFX;
        }
    }

    public void Emit()
    {
        if (teleportParticle != null)
        {
            teleportParticle.Play();
        }

        if (spawnerParticle != null)
        {
            spawnerParticle.Play();
        }
    }

    public void StopEmitting()
    {
        if (teleportParticle != null)
        {
            // Pause freezes existing particles in place rather than clearing them.
            teleportParticle.Pause();
        }

        if (spawnerParticle != null)
        {
            spawnerParticle.Pause();
        }
    }

    public void PlayGatchaSound()
    {
        if (gatchaSound != null && gatchaAudioSource != null)
        {
            // PlayOneShot plays the clip, and Play also starts the source's own assigned clip.
            gatchaAudioSource.PlayOneShot(gatchaSound);
            gatchaAudioSource.Play();
        }
    }
    
    public void PlayChestCloseSound()
    {
        if (chestClose != null && gatchaAudioSource != null)
        {
            gatchaAudioSource.PlayOneShot(chestClose);
            gatchaAudioSource.Play();
        }
    }

    public void StartGiftDissapear()
    {
        giftAnimator.SetBool("GiftDissappear", true);
    }

    public void ShowGift()
    {
        gachaAnimCont.GiveGift();
    }
}
