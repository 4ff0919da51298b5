// Stand-in for the music manager plug-in: one kept "MusicManager" object whose AudioSource plays the music, with fades driven by Time.deltaTime.
using UnityEngine;

public static class MusicManager
{
    static MusicPlayer FPlayer;

    // The player, made on first use (and again if it was destroyed) as a DontDestroyOnLoad object with an AudioSource.
    public static MusicPlayer getMusicPlayer()
    {
        if (FPlayer == null)
        {
            GameObject go = new GameObject("MusicManager");
            Object.DontDestroyOnLoad(go);
            go.AddComponent<AudioSource>();
            FPlayer = go.AddComponent<MusicPlayer>();
        }
        return FPlayer;
    }

    // Fades the current music out (fadeOutTime), then starts the clip from time 0 and fades it in (fadeInTime).
    public static void play(AudioClip clip, float fadeOutTime, float fadeInTime, bool loop = true) { getMusicPlayer().Play(clip, fadeOutTime, fadeInTime, loop); }
    public static void stop(float fadeOutTime) { getMusicPlayer().Stop(fadeOutTime); }
    public static void pause() { getMusicPlayer().Pause(); }
    public static void unpause() { getMusicPlayer().UnPause(); }
    public static bool isPaused { get { return getMusicPlayer().IsPaused; } }
    // The clip playing or about to play (null after stop).
    public static AudioClip currentClip { get { return getMusicPlayer().CurrentClip; } }
    // The overall music volume, reached over fadeTime seconds.
    public static void setVolume(float volume, float fadeTime = 0f) { getMusicPlayer().SetVolume(volume, fadeTime); }
}

public class MusicPlayer : MonoBehaviour
{
    enum Phase { Steady, FadingOut, FadingIn }

    AudioSource FSource;
    Phase FPhase = Phase.Steady;
    float FFade = 1f;                 // the fade of the piece now sounding, 0..1
    float FFadeOutTime, FFadeInTime;
    AudioClip FNext;                  // what starts when the fade-out ends (null: silence)
    bool FNextLoop;
    float FNextFadeIn;
    float FVolume = 1f;               // overall music volume
    float FVolumeFrom, FVolumeTo, FVolumeTime, FVolumeLength;
    bool FPaused, FResume;

    internal AudioClip CurrentClip { get; private set; }
    internal bool IsPaused { get { return FPaused; } }

    AudioSource Source
    {
        get
        {
            if (FSource == null) FSource = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
            return FSource;
        }
    }

    internal void Play(AudioClip clip, float fadeOutTime, float fadeInTime, bool loop)
    {
        FPaused = false;
        CurrentClip = clip;
        FNext = clip; FNextLoop = loop; FNextFadeIn = fadeInTime;
        if (Source.isPlaying && fadeOutTime > 0f)
        {
            if (FPhase != Phase.FadingOut) FFadeOutTime = fadeOutTime;
            FPhase = Phase.FadingOut;
        }
        else StartNext();
    }

    internal void Stop(float fadeOutTime)
    {
        FPaused = false;
        CurrentClip = null;
        FNext = null;
        if (Source.isPlaying && fadeOutTime > 0f)
        {
            if (FPhase != Phase.FadingOut) FFadeOutTime = fadeOutTime;
            FPhase = Phase.FadingOut;
        }
        else StartNext();
    }

    internal void Pause()
    {
        if (FPaused) return;
        FPaused = true;
        FResume = Source.isPlaying;
        if (FResume) Source.Pause();
    }

    internal void UnPause()
    {
        if (!FPaused) return;
        FPaused = false;
        if (FResume) Source.UnPause();
    }

    internal void SetVolume(float volume, float fadeTime)
    {
        if (fadeTime > 0f) { FVolumeFrom = FVolume; FVolumeTo = volume; FVolumeTime = 0f; FVolumeLength = fadeTime; }
        else { FVolume = volume; FVolumeLength = 0f; }
        Apply();
    }

    void StartNext()
    {
        AudioSource s = Source;
        s.Stop();
        FPhase = Phase.Steady;
        FFade = 1f;
        if (FNext != null)
        {
            s.clip = FNext;
            s.loop = FNextLoop;
            if (FNextFadeIn > 0f) { FFade = 0f; FFadeInTime = FNextFadeIn; FPhase = Phase.FadingIn; }
            Apply();
            s.Play();
        }
        FNext = null;
        Apply();
    }

    void Apply() { Source.volume = Mathf.Clamp01(FVolume) * FFade; }

    void Update()
    {
        if (FPaused) return;
        float dt = Time.deltaTime;
        if (FVolumeLength > 0f)
        {
            FVolumeTime += dt;
            float t = Mathf.Clamp01(FVolumeTime / FVolumeLength);
            FVolume = FVolumeFrom + (FVolumeTo - FVolumeFrom) * t;
            if (t >= 1f) FVolumeLength = 0f;
        }
        if (FPhase == Phase.FadingOut)
        {
            FFade -= dt / FFadeOutTime;
            if (FFade <= 0f) { FFade = 0f; StartNext(); }
        }
        else if (FPhase == Phase.FadingIn)
        {
            FFade += dt / FFadeInTime;
            if (FFade >= 1f) { FFade = 1f; FPhase = Phase.Steady; }
        }
        Apply();
    }
}
