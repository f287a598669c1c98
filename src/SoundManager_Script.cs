using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The one sound manager, kept across scene loads. Its sounds are the AudioSources on its
/// children: 0 menu music, 1 gameplay music, 2 button click, 3 level fail or complete. The
/// volume and music volume follow the sliders the menu hands over and are saved.
/// </summary>
public class SoundManager_Script : MonoBehaviour
{
    public static SoundManager_Script _instance;

    public AudioClip mmSound;
    public AudioClip gpSound;
    public AudioClip levelFail;
    public AudioClip levelComplete;
    public AudioClip buttonClick;

    public Slider volumeSilder;
    public Slider musicSilder;

    void Awake()
    {
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (volumeSilder != null && volumeSilder.value != AudioListener.volume)
        {
            set_AudioListinerVolume(volumeSilder.value);
        }
        if (musicSilder != null && musicSilder.value != source(0).volume)
        {
            set_AudioListinerMusic(musicSilder.value);
        }
    }

    AudioSource source(int child)
    {
        return transform.GetChild(child).GetComponent<AudioSource>();
    }

    public void playMusic_Sound(AudioClip clip)
    {
        source(0).Stop();
        source(1).Stop();
        AudioSource music = source(clip == gpSound ? 1 : 0);
        music.clip = clip;
        music.Play();
    }

    public void buttonClickSound()
    {
        source(2).clip = buttonClick;
        source(2).Play();
    }

    public void gp_Sound_Stop()
    {
        source(1).Pause();
    }

    public void gp_Sound_Resume()
    {
        source(1).UnPause();
    }

    /// <summary>
    /// A call while the end sound still plays stops it instead.
    /// </summary>
    public void levelFail_Or_CompleteSound(AudioClip clip)
    {
        AudioSource end = source(3);
        if (end.isPlaying)
        {
            end.Stop();
            return;
        }
        end.clip = clip;
        end.Play();
    }

    public void set_AudioListinerVolume(float volume)
    {
        AudioListener.volume = volume;
        PlayerPrefs.SetFloat("savedVolume", volume);
        if (volumeSilder != null)
        {
            volumeSilder.value = volume;
        }
        Debug.Log("Volume : " + volume);
    }

    public void set_AudioListinerMusic(float volume)
    {
        source(0).volume = volume;
        source(1).volume = volume;
        PlayerPrefs.SetFloat("savedMusicVolume", volume);
        if (musicSilder != null)
        {
            musicSilder.value = volume;
        }
        Debug.Log("Music Volume : " + volume);
    }
}
