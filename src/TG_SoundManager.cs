/*
 * Plays background music and game sound effects through three audio sources and is reached through
 * a static instance. Effects mostly go to sfxSource, choosing a random clip from a list where
 * several exist, while the looping motor sound uses sfxSource2 and music uses musicSource. The
 * game manager's soundOn flag gates effects: sfxSource calls are skipped when it is off, and the
 * other two sources are muted each frame instead. Music starts as soon as the component awakes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays music and sound effects. singleton class
/// </summary>
public class TG_SoundManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the newest instance; other scripts call the play methods through it.
    /// </summary>
    public static TG_SoundManager instance;

    public List<AudioClip> breakGlassSounds;
    public List<AudioClip> punchSounds;
    public List<AudioClip> dieSounds;
    public List<AudioClip> hitObstacleSounds;
    public List<AudioClip> jumpSounds;
    public List<AudioClip> jumpDoubleSounds;
    public AudioClip scoreCalcSound;
    public AudioClip clickSound;
    public List<AudioClip> coinSounds;
    public AudioClip motorSound;
    public AudioClip powerUpSound;
    public List<AudioClip> landingSounds;
    public List<AudioClip> musics;

    public AudioSource sfxSource;
    public AudioSource sfxSource2;
    public AudioSource musicSource;

    void Awake()
    {
        // An older instance's component is destroyed and the static reference moves to this one,
        // then a random music track starts.
        if (instance != null)
        {
            Destroy(instance);
        }

        instance = this;
        playMusic();
    }

    // Music and the motor loop keep playing muted, so they are heard again when sound is back on.
    void Update()
    {
        musicSource.mute = sfxSource2.mute = !TG_GameManager.instance.soundOn;
    }

    public void playMusic()
    {
        playRandomSound(musics, musicSource);
    }

    /// <summary>
    /// just play a audio source
    /// </summary>
    /// <param name="audio"></param>
    /// <param name="source"></param>
    public void playSound(AudioClip audio, AudioSource source)
    {                
        // Only the main effects source is skipped here; sfxSource2 and musicSource still play and
        // are silenced by the mute set in Update.
        if (source == sfxSource && !TG_GameManager.instance.soundOn) return;
        source.clip = audio;
        source.Play();
    }

    /// <summary>
    /// pick a random sound from the list, and play it
    /// </summary>
    /// <param name="list"></param>
    /// <param name="source"></param>
    public void playRandomSound(List<AudioClip> list, AudioSource source)
    {
        if (source == sfxSource && !TG_GameManager.instance.soundOn) return;
        // Range with int bounds excludes the max, so with 3 clips rand is 0, 1 or 2; an empty list
        // makes the index read throw.
        int rand = UnityEngine.Random.Range(0, list.Count);
        AudioClip audio = list[rand];

        source.clip = audio;
        source.Play();
    }

    public void playMotorSound()
    {
        playSound(motorSound, sfxSource2);
        // Looping is switched on after Play starts, so the motor clip repeats until stopMotorSound
        // stops the source.
        sfxSource2.loop = true;
    }

    public void stopMotorSound()
    {
        sfxSource2.Stop();
    }

    public void playPowerUpSound()
    {
        playSound(powerUpSound, sfxSource);
    }

    public void playCoinSound()
    {
        playRandomSound(coinSounds, sfxSource);
    }

    public void playBreakGlassSound()
    {
        playRandomSound(breakGlassSounds, sfxSource);
    }

    public void playPunchSound()
    {
        playRandomSound(punchSounds, sfxSource);
    }

    public void playDieSound()
    {
        playRandomSound(dieSounds, sfxSource);
    }

    public void playHitObstacleSound()
    {
        playRandomSound(hitObstacleSounds, sfxSource);
    }

    public void playLandingSound()
    {
        playRandomSound(landingSounds, sfxSource);
    }

    public void playJumpSound()
    {
        playRandomSound(jumpSounds, sfxSource);
    }

    public void playJumpDoubleSound()
    {
        playRandomSound(jumpDoubleSounds, sfxSource);
    }

    public void playClickSound()
    {
        playSound(clickSound, sfxSource);
    }

    public void playScoreCalcSound()
    {
        playSound(scoreCalcSound, sfxSource);
    }
}
