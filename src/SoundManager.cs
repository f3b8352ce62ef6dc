/*
 * Plays background music on one AudioSource and sound effects on a pool of sources, and keeps
 * volume and mute settings in PlayerPrefs. Start loads the saved values through the same setters
 * the options UI uses, so every change is applied and saved at once. The BGM volume is the user's
 * level divided by volumeMax times a per-scene factor. All methods are static and go through the
 * instance set in Awake.
 */
using System.Linq;
using UnityEngine;

public class SoundManager : MonoBehaviour {
    private static SoundManager Instance;

    public AudioSource bgmSource;
    public AudioSource[] seSources = null;
    public int volumeMax;
    private int bgmVolume;
    private bool bgmMute;
    private int seVolume;
    private bool seMute;
    /// <summary>
    /// Starts at 0, so the BGM volume stays 0 until SetSceneBGMVolume supplies a factor.
    /// </summary>
    private float sceneBGMVolume;

    public AudioClip sePress, seCancel, seOpen;

    private void Awake() {
        Instance = this;
    }

    private void Start()
    {
        // Missing keys fall back to volumeMax for volume and to unmuted; the setters write the
        // loaded values back.
        SetBGMVolume(PlayerPrefs.GetInt("bgm_volume", volumeMax));
        SetBGMMute(PlayerPrefs.GetInt("bgm_mute", 0) != 0);
        SetSEVolume(PlayerPrefs.GetInt("se_volume", volumeMax));
        SetSEMute(PlayerPrefs.GetInt("se_mute", 0) != 0);
    }

    public static void PlayBGM(AudioClip bgm) {
		// nullは再生中でもfalseになるから先に判定
		if (Instance.bgmSource.isPlaying && Instance.bgmSource.clip == bgm) {
			return;
		}
		// A different clip, or the same clip that has stopped, restarts playback from the
		// beginning.
		Instance.bgmSource.Stop();
        Instance.bgmSource.clip = bgm;
        Instance.bgmSource.Play();
    }

    public static void StopBGM() {
        Instance.bgmSource.Stop();
        Instance.bgmSource.clip = null;
    }

    public static void PlaySE(AudioClip se)
    {
        // An idle source is chosen first so that overlapping effects do not cut each other off.
        var source = Instance.seSources.FirstOrDefault(s => !s.isPlaying);

        if (source == null)
        {
            // When all sources are busy, the one furthest into its clip is reused and restarted.
            source = Instance.seSources.OrderByDescending(s => s.time).FirstOrDefault();
        }

        if (source != null)
        {
            source.clip = se;
            source.Play();
        }
    }

    public static void StopSE()
    {
        foreach (var source in Instance.seSources)
        {
            source.Stop();
            source.clip = null;
        }
    }

    public static void SetBGMVolume(int volume) {
        Instance.bgmVolume = volume;
        // The float cast avoids integer division: volume 5 of volumeMax 10 with a scene factor of
        // 0.8 gives 0.4.
        Instance.bgmSource.volume = (float)Instance.bgmVolume / Instance.volumeMax * Instance.sceneBGMVolume;
        PlayerPrefs.SetInt("bgm_volume", Instance.bgmVolume);
    }

    public static int GetBGMVolume() {
        return Instance.bgmVolume;
    }

    public static void SetBGMMute(bool mute) {
        Instance.bgmMute = mute;
        Instance.bgmSource.mute = Instance.bgmMute;
        PlayerPrefs.SetInt("bgm_mute", (Instance.bgmMute ? 1 : 0));
    }

    public static bool GetBGMMute() {
        return Instance.bgmMute;
    }

    public static void MuteWhileShowAD(bool enable) {
        // While enabled, everything is forced silent; disabling restores the stored user mute
        // flags instead of simply unmuting.
        Instance.bgmSource.mute = enable ? true : Instance.bgmMute;
            foreach (var source in Instance.seSources) {
            source.mute = enable ? true : Instance.seMute;
        }
    }

    public static void SetSEVolume(int volume) {
        Instance.seVolume = volume;
        foreach (var source in Instance.seSources)
        { 
            // SE volume has no scene factor, only the user's level over volumeMax.
            source.volume = (float)Instance.seVolume / Instance.volumeMax;
        }
        PlayerPrefs.SetInt("se_volume", Instance.seVolume);

    }

    public static int GetSEVolume() {
        return Instance.seVolume;
    }

    public static void SetSEMute(bool mute) {
        Instance.seMute = mute;
        foreach (var source in Instance.seSources)
        {
            source.mute = Instance.seMute;
        }
        PlayerPrefs.SetInt("se_mute", Instance.seMute ? 1 : 0);
    }

    public static bool GetSEMute() {
        return Instance.seMute;
    }

    public static void PlayPressSE()
    {
        PlaySE(Instance.sePress);
    }

    public static void PlayCancelSE()
    {
        PlaySE(Instance.seCancel);
    }

    public static void PlayOpenSE()
    {
        PlaySE(Instance.seOpen);
    }

    public static void SetSceneBGMVolume(float sceneBGMVolume)
    {
        Instance.sceneBGMVolume = sceneBGMVolume;
        // Re-applies the stored user level so the new factor takes effect immediately.
        SetBGMVolume(Instance.bgmVolume);
    }
}
