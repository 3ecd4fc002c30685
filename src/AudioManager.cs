/*
 * Plays music and sound effects through one persistent object, and reads the on/off settings from
 * PlayerPrefs on every check, so a missing key counts as on. The instance getter finds or creates
 * the object, and Init adds any missing AudioSource. Effects go through the Play overloads, which
 * do nothing while effects are off. Looping sources are kept in m_loopingSources so that
 * LoopSounds and the effect toggles can pause and resume them. Music uses the single musicSource
 * through PlayMusicClip, and the music toggles mute, stop or restart that source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Central sound player. Sound effects play only while isSoundFX is on and music only while
/// isMusic is on; both settings are saved in PlayerPrefs. Lives across scenes.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private const string KEY_MUSIC = "CONFIG_MUSIC_ON";
    private const string KEY_SOUNDFX = "CONFIG_SOUNDFX_ON";

    private static AudioManager m_instance;

    public static AudioManager instance
    {
        get
        {
            // Unity's null check is also true for a destroyed object, so the getter finds or
            // builds a new one after the old one is destroyed.
            if (m_instance == null)
            {
                m_instance = FindObjectOfType<AudioManager>();
                if (m_instance == null)
                {
                    GameObject go = new GameObject("AudioManager");
                    // AddComponent runs Awake at once, and Awake already stores this instance and
                    // calls Init.
                    m_instance = go.AddComponent<AudioManager>();
                }
                // The m_initialized guard makes this second Init call do nothing when Awake
                // already ran it.
                m_instance.Init();
            }
            return m_instance;
        }
    }

    public AudioSource musicSource;
    public AudioSource effectsSource;

    public AudioClip menuMusic;
    public AudioClip matchMusic;
    public AudioClip victoryMusic;
    public AudioClip defeatMusic;

    public float fadeOutTime = 0.5f;

    private bool m_initialized;
    private List<AudioSource> m_loopingSources = new List<AudioSource>();

    public bool isMusic
    {
        get { return PlayerPrefs.GetInt(KEY_MUSIC, 1) == 1; }
    }

    public bool isSoundFX
    {
        get { return PlayerPrefs.GetInt(KEY_SOUNDFX, 1) == 1; }
    }

    void Awake()
    {
        // A second copy, for example one placed in another scene, destroys itself, so the first
        // instance and its looping list stay in use.
        if (m_instance != null && m_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        m_instance = this;
        Init();
    }

    private void Init()
    {
        if (m_initialized)
            return;
        m_initialized = true;

        DontDestroyOnLoad(gameObject);
        if (musicSource == null)
        {
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.playOnAwake = false;
            musicSource.loop = true;
        }
        if (effectsSource == null)
        {
            effectsSource = gameObject.AddComponent<AudioSource>();
            effectsSource.playOnAwake = false;
        }
    }

    #region Effects

    /// <summary>
    /// Plays a 2D interface sound.
    /// </summary>
    public void Play(AudioClip clip)
    {
        if (!isSoundFX || clip == null)
            return;

        effectsSource.PlayOneShot(clip);
    }

    /// <summary>
    /// Plays clip on source. A looping sound is remembered so LoopSounds can pause it. Unless
    /// restart is set, a source already playing that clip keeps playing.
    /// </summary>
    public void Play(AudioSource source, AudioClip clip, bool loop = false, bool restart = false)
    {
        if (!isSoundFX || source == null || clip == null)
            return;

        // A source already playing this clip is left alone, so calling this every frame does not
        // restart the sound.
        if (!restart && source.isPlaying && source.clip == clip)
            return;

        source.clip = clip;
        Play(source, loop, restart);
    }

    public void Play(AudioSource source, bool loop = false, bool restart = false)
    {
        if (!isSoundFX || source == null || source.clip == null)
            return;

        // Without restart, a source that is already playing keeps its current playback and loop
        // setting.
        if (!restart && source.isPlaying)
            return;

        source.loop = loop;
        // The volume goes back to full because a fade may have lowered it.
        source.volume = 1f;
        source.Play();

        // The Contains check keeps each source in the list once, so LoopSounds pauses or resumes
        // it once.
        if (loop && !m_loopingSources.Contains(source))
            m_loopingSources.Add(source);
    }

    /// <summary>
    /// Stops source. stopLoop also clears its loop flag; fade lowers the volume over fadeTime
    /// seconds first.
    /// </summary>
    public void Stop(AudioSource source, bool stopLoop = false, bool fade = false, float fadeTime = 0.5f)
    {
        if (source == null)
            return;

        if (stopLoop)
            source.loop = false;

        // The source leaves the list even when it is not fading, so a later LoopSounds(true) will
        // not resume it.
        m_loopingSources.Remove(source);

        if (fade && source.isPlaying)
            StartCoroutine(FadeOutRoutine(source, fadeTime));
        else
            source.Stop();
    }

    public void FadeOutSource(AudioSource source)
    {
        Stop(source, true, true, fadeOutTime);
    }

    private IEnumerator FadeOutRoutine(AudioSource source, float fadeTime)
    {
        float startVolume = source.volume;
        float time = 0f;

        // The loop ends early if the source is destroyed. It uses unscaled time, so the fade also
        // runs while the game is paused. With fadeTime 0.5, the volume is half its start value
        // after 0.25 s.
        while (source != null && time < fadeTime)
        {
            time += Time.unscaledDeltaTime;
            source.volume = Mathf.Lerp(startVolume, 0f, time / fadeTime);
            yield return null;
        }

        if (source != null)
        {
            source.Stop();
            // The start volume is restored after the stop, so the next play of this source is not
            // silent.
            source.volume = startVolume;
        }
    }

    /// <summary>
    /// Pauses (false) or resumes (true) every looping sound, e.g. while the game is paused.
    /// </summary>
    public void LoopSounds(bool play)
    {
        // Destroyed sources are dropped first, so Pause and UnPause are never called on them.
        m_loopingSources.RemoveAll(s => s == null);

        for (int i = 0; i < m_loopingSources.Count; i++)
        {
            if (play)
                m_loopingSources[i].UnPause();
            else
                m_loopingSources[i].Pause();
        }
    }

    #endregion

    #region Music

    /// <summary>
    /// Starts the match music (inMatch) or the menu music.
    /// </summary>
    public void PlayMusic(bool inMatch)
    {
        PlayMusicClip(inMatch ? matchMusic : menuMusic, true);
    }

    public void PlayVictory(bool won)
    {
        PlayMusicClip(won ? victoryMusic : defeatMusic, false);
    }

    public void StopMusic()
    {
        // The clip stays assigned, so TurnOnMusic can start it again.
        musicSource.Stop();
    }

    private void PlayMusicClip(AudioClip clip, bool loop)
    {
        // The clip and loop flag are set even while music is off, so TurnOnMusic later plays the
        // music for the current screen.
        musicSource.Stop();
        musicSource.clip = clip;
        musicSource.loop = loop;

        if (isMusic && clip != null)
            musicSource.Play();
    }

    public void TurnOnMusic()
    {
        PlayerPrefs.SetInt(KEY_MUSIC, 1);
        PlayerPrefs.Save();
        musicSource.mute = false;
        // It only starts the source if a clip is set and the source is not already playing, so it
        // does not restart a track that is playing.
        if (musicSource.clip != null && !musicSource.isPlaying)
            musicSource.Play();
    }

    public void TurnOffMusic()
    {
        PlayerPrefs.SetInt(KEY_MUSIC, 0);
        PlayerPrefs.Save();
        musicSource.mute = true;
        musicSource.Stop();
    }

    public void TurnOnSoundFX()
    {
        PlayerPrefs.SetInt(KEY_SOUNDFX, 1);
        PlayerPrefs.Save();
        // This resumes paused loops. One-shot sounds stopped by TurnOffSoundFX do not come back.
        LoopSounds(true);
    }

    public void TurnOffSoundFX()
    {
        PlayerPrefs.SetInt(KEY_SOUNDFX, 0);
        PlayerPrefs.Save();
        // Stopping effectsSource cuts any one-shot interface sounds that are still playing.
        effectsSource.Stop();
        LoopSounds(false);
    }

    #endregion
}
