/*
 * Plays background music through one looping AudioSource on this object and loads clips by name
 * from the "bgm" asset bundle. OpenMusic starts a load coroutine that waits for
 * AccountSystem.initbundle and then hands the clip to SetMusicSource, which starts it silent and
 * fades it in. CloseMusic fades the music out, stops it and unloads the bundle. The chosen volume
 * is kept in PlayerPrefs, and every fade scales its result by MaxVolume.
 */
using UnityEngine;
using System.Collections;

using AssetBundles;

public class BGMPlayer : AppSingleton<BGMPlayer> 
{
    public BGMState state;

    public AudioClip loading;

    public AudioClip[] opening;
    public AudioClip selectLord;
    public AudioClip lobby;
    public AudioClip[] game;
    public AudioClip battle;
    public AudioClip eventArena;
    public AudioClip[] game_hurry;
    int currentOpeningIdx = 0;

    public AudioSource lastAudioSource;
    public AudioSource currentAudioSource;
    
    float currentAudioTime;

    public const float MaxVolume = 0.7f;
    /// <summary>
    /// PlayerPrefs key that Awake reads and SetVolume writes.
    /// </summary>
    public const string  BGM_KEY = "bgm_volume";

    string _currentMusic = string.Empty;
    AudioSource _soundBGM = null;

    //메인bgm 변경시  얼마의 시간을 두고 변경시킬지
    float fMainBGMInterval = 1.0f;

    public float duration = 1f;
    /// <summary>
    /// Starts at -1 so the SetVolume call in Awake passes its change check for a saved value.
    /// </summary>
    float _musicVolume = -1.0f;
    public float MusicVolume
    {
        get
        {
            return _musicVolume;
        }
    }

    //데이터 셋팅
    private void Awake()
    {
        _soundBGM = GetComponent<AudioSource>();
        if (_soundBGM == null)
        {
            _soundBGM = gameObject.AddComponent<AudioSource>();
        }
        if (_soundBGM != null)
        {
            // Makes the music ignore AudioListener.volume.
            _soundBGM.ignoreListenerVolume = true;
            _soundBGM.loop = true;
        }

        float musicVolume = PlayerPrefs.GetFloat(BGM_KEY,1.0f);
        SetVolume(musicVolume);
    }

    public void OpenMusic(string music)
    {
        // The name is recorded before loading finishes, so repeated requests for the same track
        // during a load are ignored.
        if (!_currentMusic.Equals(music))
        {
            _currentMusic = music;
            StartCoroutine(RunLoadMusic(music));
        }
    }

    public void CloseMusic()
    {
        StartCoroutine(RunCloseMusic());
    }

    public void SetVolume(float volume)
    {
        // Only the upper bound is clamped.
        volume = Mathf.Min(1.0f, volume);
        if (_musicVolume != volume)
        {
            _musicVolume = volume;
            PlayerPrefs.SetFloat(BGM_KEY, _musicVolume);
            if (_soundBGM != null)
            {
                StartCoroutine(FadeAudio(volume, 0.5f));
            }
        }
    }

    public void SetMusicPause()
    {
        _soundBGM.Pause();
    }

    public void SetMusicResume()
    {
        _soundBGM.UnPause();
    }

    private void SetMusicSource(AudioClip currentMusic)
    {
        _soundBGM.clip = currentMusic;
        _soundBGM.ignoreListenerVolume = true;
        _soundBGM.Play();
        // Volume is zeroed after Play so the clip starts silent, then it fades to the saved level
        // over one second.
        _soundBGM.volume = 0f;
        StartCoroutine(FadeAudio(_musicVolume, 1f));
    }

    IEnumerator RunLoadMusic(string musicName)
    {
        while (!AccountSystem.initbundle)
        {
            yield return null;
        }
        AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("bgm", musicName, typeof(AudioClip));
        if (request == null)
        {
            yield break;
        }

        yield return StartCoroutine(request);

        AudioClip audioClip = request.GetAsset<AudioClip>();
        SetMusicSource(audioClip);
    }

    IEnumerator RunCloseMusic()
    {
        // Waits for the fade to finish before stopping the source.
        yield return StartCoroutine(FadeAudio(0f, 1f));

        _soundBGM.Stop();
        _soundBGM.clip = null;
        // Clearing the name lets OpenMusic load the same track again.
        _currentMusic = string.Empty;

        AssetBundleManager.UnloadAssetBundle("bgm");
    }

    IEnumerator FadeAudio(float end, float time)
    {
        float start = _soundBGM.volume;
        float i = 0;
        // i advances by deltaTime / time each frame; with time 0.5, step is 2 and i passes 1 after
        // about half a second.
        float step = 1.0f / time;
        while (i <= 1.0f)
        {
            i += step * Time.deltaTime;
            // Output is scaled by MaxVolume, so a stored volume of 1.0 plays at 0.7.
            _soundBGM.volume = Mathf.Lerp(start, end, i) * MaxVolume;;
            yield return new WaitForSeconds(step * Time.deltaTime);
        }
    }
}
