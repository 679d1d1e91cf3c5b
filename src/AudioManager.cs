/*
 * Single persistent audio player with two AudioSources, one for looping background music and one
 * for one-shot effects. InitializeAudioManager creates the object at startup, and Start then plays
 * the background clip and applies the saved music and sound settings. Each mute or replay method
 * changes a source and writes the matching flag to GameDataManager so it persists. isGlobalMute,
 * set by MuteAll and cleared by ReplayAudio, makes both play methods return at once.
 */
using UnityEngine;
using StartScene;

public class AudioManager : Singleton<AudioManager>
{
    public GameObject audioManager;
    private AudioSource audioBG;
    private AudioSource audioEffect;
    public bool isGlobalMute;
    public AudioClip clip;

    public bool isBGMute
    {
        get { return audioBG.mute; }
    }

    public bool isEffectMute
    {
        get { return audioEffect.mute; }
    }

    private void Start()
    {
        // LoadStartSceneMode is reset to 0 here and again on quit.
        CustomPlayerPrefs.SetInt("LoadStartSceneMode", 0);
        isGlobalMute = false;
        PlayAudioBG("background", true, 1);
        // The clip starts first and is then muted from saved data, so unmuting later resumes it
        // without a reload.
        audioBG.mute =  !GameDataManager.instance.getGameMusic();
        audioEffect.mute =  !GameDataManager.instance.getGameSound();
    }

    public void PlayAudioBG(string audioName, bool isLoop, float volume = 1f)
    {
        if (isGlobalMute)
            return;

        // A request for the clip that is already assigned returns early, so asking for the current
        // track does not restart it.
        if (audioBG.clip != null && audioBG.clip.name.Equals(audioName))
        {
            return;
        }
        // Clips are loaded by name from an Audio folder under Resources.
        AudioClip _clip = Resources.Load("Audio/" + audioName) as AudioClip;
        if (_clip == null)
        {
            Debug.LogWarning("Cant find the clip,please check the audioName.");
            return;
        }
        audioBG.clip = _clip;
        audioBG.loop = isLoop;
        audioBG.volume = volume;
        audioBG.Play();
    }

    public void PlayAudioEffect(string audioName, float volume = 1f)
    {
        if (isGlobalMute)
            return;

        AudioClip _clip = Resources.Load("Audio/" + audioName) as AudioClip;
        if (_clip == null)
        {
            Debug.LogWarning("Cant find the clip,please check the audioName.");
        }
        audioEffect.volume = volume;
        // PlayOneShot lets effects overlap on the one source; the volume set above applies to the
        // whole source.
        audioEffect.PlayOneShot(_clip);
    }

    public void MuteAll()
    {
        audioBG.mute = true;
        audioEffect.mute = true;
        isGlobalMute = true;
        GameDataManager.instance.setGameMusic(false);
        GameDataManager.instance.setGameSound(false);
    }

    public void ReplayAudio()
    {
        audioBG.mute = false;
        audioEffect.mute = false;
        isGlobalMute = false;
        GameDataManager.instance.setGameMusic(true);
        GameDataManager.instance.setGameSound(true);
    }

    /// <summary>
    /// MuteBG and the three methods after it leave isGlobalMute unchanged, so they do not stop
    /// playback calls.
    /// </summary>
    public void MuteBG()
    {
        audioBG.mute = true;
        GameDataManager.instance.setGameMusic(false);
    }

    public void RepalyBG()
    {
        audioBG.mute = false;
        GameDataManager.instance.setGameMusic(true);
    }

    public void MuteEffect()
    {
        audioEffect.mute = true;
        GameDataManager.instance.setGameSound(false);
    }

    public void ReplayEffect()
    {
        audioEffect.mute = false;
        GameDataManager.instance.setGameSound(true);
    }

    private void OnApplicationQuit()
    {
        CustomPlayerPrefs.SetInt("LoadStartSceneMode", 0);
    }

    /// <summary>
    /// Unity runs this once at startup without any scene object, which is what creates the manager.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void InitializeAudioManager()
    {
        var _go = new GameObject();
        _go.name = "AudioManager";
        _go.AddComponent<AudioManager>();
        // The first AudioSource added becomes the background source and the second the effects
        // source.
        Instance.audioBG = _go.AddComponent<AudioSource>();
        Instance.audioEffect = _go.AddComponent<AudioSource>();
        // Kept across scene loads, so music keeps playing when scenes change.
        DontDestroyOnLoad(_go);
        Instance.audioManager = _go;
    }
}
