/*
 * Keeps the music and sound-effect volumes in static fields backed by PlayerPrefs and applies them
 * to the AudioSource on the same object. Init loads stored values with defaults of 0.7 and 1,
 * ReservePrefs writes those defaults only for missing keys, and the setters update a static and
 * persist it. Each instance copies the matching static into its source at Start, and again every
 * frame while an OptionController exists; on iPhone it also mutes the source while the app is
 * paused.
 */
using System.Collections;

using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GlobalVolumeControl : MonoBehaviour
{
    public const string BackgroundMusicVolume_Key = "BGM Volume";
    public const string SoundEffectVolume_Key = "FX Volume";

    /// <summary>
    /// Stays 0 until Init or ReservePrefs assigns it.
    /// </summary>
    public static float BackgroundMusicVolume = 0;
    public static float SoundEffectVolume;

    private AudioSource audioSource;

    public static void Init()
    {
        BackgroundMusicVolume = PlayerPrefs.GetFloat(BackgroundMusicVolume_Key, 0.7f);
        SoundEffectVolume = PlayerPrefs.GetFloat(SoundEffectVolume_Key, 1f);
    }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        // This only fills in missing keys; stored values reach the statics through Init alone.
        ReservePrefs();
    }

    void Start()
    {
        SyncVolume();
    }

    void Update()
    {
        if (OptionController.Instance != null)
        {
            SyncVolume();
        }
    }

    public void SyncVolume()
    {
        if (audioSource.clip == null)
        {
            return;
        }

        // The clip's channel count picks the category: a stereo clip (2 channels) gets the music
        // volume and a mono clip gets the effect volume.
        if (audioSource.clip.channels > 1)
        {
            audioSource.volume = BackgroundMusicVolume;
        }
        else
        {
            audioSource.volume = SoundEffectVolume;
        }
    }

    public static float GetBackgroundMusicVolume()
    {
        // The scaling applies only to callers of this getter, while SyncVolume uses the raw value,
        // so a stored 0.7 reads back here as 0.56.
        return BackgroundMusicVolume * 0.8f;
    }

    public static void SetBackgroundMusicVolume(float volume)
    {
        // An equal value skips the PlayerPrefs write; a new value reaches sources at their next
        // SyncVolume.
        if (BackgroundMusicVolume == volume)
        {
            return;
        }

        BackgroundMusicVolume = volume;
        PlayerPrefs.SetFloat(BackgroundMusicVolume_Key, volume);
    }

    public static float GetSoundEffectVolume()
    {
        return SoundEffectVolume;
    }

    public static void SetSoundEffectVolume(float volume)
    {
        if (SoundEffectVolume == volume)
        {
            return;
        }

        SoundEffectVolume = volume;
        PlayerPrefs.SetFloat(SoundEffectVolume_Key, volume);
    }

    public static void ReservePrefs()
    {
        if (!PlayerPrefs.HasKey(BackgroundMusicVolume_Key))
        {
            BackgroundMusicVolume = 0.7f;
            PlayerPrefs.SetFloat(BackgroundMusicVolume_Key, 0.7f);
        }

        if (!PlayerPrefs.HasKey(SoundEffectVolume_Key))
        {
            SoundEffectVolume = 1f;
            PlayerPrefs.SetFloat(SoundEffectVolume_Key, 1f);
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return;

        if (pause == true)
        {
            OnMuteAudio();
        }
        else
        {
            StartCoroutine(OnPlayAudio());
        }
    }

    private void OnMuteAudio()
    {
        StopCoroutine("OnPlayAudio");
        audioSource.mute = true;
    }

    IEnumerator OnPlayAudio()
    {
        // Unmuting waits 2 seconds after the app resumes.
        yield return new WaitForSeconds(2f);
        audioSource.mute = false;
    }
}
