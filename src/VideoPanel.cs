/*
 * Plays an intro video on the first launch only, tracked by a PlayerPrefs flag, and disables the
 * music source while the video runs. When the clip ends or the close button is pressed, the panel
 * hides and the music source is re-enabled and restarted.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class VideoPanel : MonoBehaviour
{
    [SerializeField] Button BtnClose;
    [SerializeField] VideoPlayer mVideoPlayer;

    const string  VideoPanelStr = "VideoPanelStr";
    void Awake()
    {
        
        BtnClose.onClick.AddListener(() => {
            this.gameObject.SetActive(false);
            // FinishVideo does not use its VideoPlayer argument, so null is passed here.
            FinishVideo(null);
        });

        int playindex = PlayerPrefs.GetInt(VideoPanelStr, 0);
        Debug.Log("VideoPanel:playindex:" + playindex);
        if (playindex!=0)
        {
            gameObject.SetActive(false);
        }
        
        if(playindex == 0)
        {

                // The flag is set before playback starts, so a first run that is interrupted does
                // not show the video again.
                PlayerPrefs.SetInt(VideoPanelStr, 1);
                Debug.Log("mVideoPlayer.isPrepared：" + mVideoPlayer.isPrepared);
                VideoClip videoClip = Resources.Load<VideoClip>("Video/小电影");
                mVideoPlayer.clip = videoClip;
                // Polls every frame until the player is prepared, plays once, and AddTo disposes
                // the subscription along with this component.
                Observable.EveryUpdate().First(x => mVideoPlayer.isPrepared)  //当prepared为true开始播放
                    .Subscribe(l =>
                    {
                        Debug.Log("First mVideoPlayer.isPrepared：" + mVideoPlayer.isPrepared);
                        mVideoPlayer.Play();
                    })
                    .AddTo(this);

            AudioManager.Instance.AudioSources[0].enabled = false;
            mVideoPlayer.loopPointReached += FinishVideo;
        }

    }
    private void FinishVideo(VideoPlayer source)
    {
        gameObject.SetActive(false);
        AudioManager.Instance.AudioSources[0].enabled = true;
        AudioManager.Instance.AudioSources[0].Play();
    }
    // Start is called before the first frame update
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
      
    }
}
