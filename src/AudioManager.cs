/*
 * Plays sounds listed in the audio data table, either on two shared AudioSources or on temporary
 * objects, with volumes taken from two PlayerPrefs keys. Awake applies the saved settings. Init
 * must run after ExcelDataManager has loaded the tables. PlayAudio looks up an id, loads the clip
 * asynchronously and routes it by type, and Update restores the first source once a type-2 sound
 * ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public List<AudioSource> AudioSources = new List<AudioSource>();


    private PriroNex.AudioDataSerialize mData;
    public static AudioManager Instance;
    /// <summary>
    /// True while a type-2 sound has lowered the first source; Update clears it.
    /// </summary>
    private bool bPlayType2;

    void Awake()
    {
        Instance = this;

        DontDestroyOnLoad(this);

        Debug.Log("音乐0");
        // A stored 0, which is also the value when the key is absent, gives half volume, and 1
        // mutes the source. Any other value leaves the inspector volume.
        switch (PlayerPrefs.GetInt("AudioYinYue"))
        {
            case 0:
                Instance.AudioSources[0].volume = 0.5f;
                break;
            case 1:
                Instance.AudioSources[0].volume = 0;
                break;
        }

        switch (PlayerPrefs.GetInt("AudioYinXiao"))
        {
            case 0:
                Instance.AudioSources[1].volume = 1;
                break;
            case 1:
                Instance.AudioSources[1].volume = 0;
                break;
        }
    }


    void Update()
    {
        // Polled every frame: once the second source stops, the first source goes back to 0.5.
        if (bPlayType2 && AudioSources[1].isPlaying == false)
        {
            bPlayType2 = false;
            AudioSources[0].volume = 0.5f;
        }
    }


    public void Init()
    {
        mData = ExcelDataManager.Instance.mAudioDataSerialize;
    }

    public void PlayAudio(int id)
    {
        // mData is set only by Init, so calling this earlier fails on null.
        var audioData = mData.GetAudioDataData(id);

        if (audioData == null)
        {
            Debug.LogError($"audioData==null id:{id}");
            return;
        }

        // ResourceMgr may run this callback at once for a cached clip or later for a first load.
        ResourceMgr.Instance.Load<AudioClip>(audioData.ResourecID, (AudioClip audioClip) =>
        {
            switch (audioData.type)
            {
                case 1:
                    AudioSources[0].clip = audioClip;
                    AudioSources[0].Play();
                    break;
                case 2:
                    if (PlayerPrefs.GetInt("AudioYinXiao") == 1)
                        return;
                    AudioSources[1].clip = audioClip;
                    AudioSources[1].Play();

                    if (PlayerPrefs.GetInt("AudioYinYue") == 1)
                    {
                        Debug.Log("音乐1");
                    }
                    else if (PlayerPrefs.GetInt("AudioYinYue") == 0)
                    {
                        Debug.Log("音乐2");
                        if (PlayerPrefs.GetInt("AudioYinYue") != 1)
                        {
                            bPlayType2 = true;

                            // Only a playing first source is lowered, to 0.25, which is half its
                            // usual 0.5.
                            if (AudioSources[0].isPlaying)
                                AudioSources[0].volume = 0.25f;
                        }
                    }

                    break;
                case 3:
                    if (PlayerPrefs.GetInt("AudioYinXiao") == 1)
                        return;
                    
                    // Each type-3 sound gets its own object at the manager's position, destroyed
                    // after the clip length, so overlapping sounds don't cut each other off.
                    var go = new GameObject("audiopoint")
                    {
                        transform =
                        {
                            position = transform.position
                        }
                    };

                    var source = go.AddComponent<AudioSource>();
                    source.clip = audioClip;
                    source.Play();
                    Destroy(go,audioClip.length);
                    break;
                default:
                    EventManager.Broadcast(EventType.ShowTextContent, $"错误的音效类型：{audioData.type}");
                    break;
            }
        });
    }

    public void StopBG()
    {
        AudioSources[0].Stop();
    }

    public void PlayBG()
    {
        AudioSources[0].Play();
    }
}
