/*
 * Pause menu that hides itself, resets the level, returns to the main scene, and toggles music and
 * sound effects. Each toggle keeps its state in a PlayerPrefs key, AudioYinYue or AudioYinXiao,
 * where 1 means muted and 0 playing. ShowUI reads those keys into the flags and icons, and the
 * click handlers flip them, set the matching AudioManager source volume and write the key back.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : BaseView
{
   
    //关闭UI按钮
    public Button Btn_Close;
    public Button ExitBtn;
    public Button ResetBtn;


    //背景音乐和音效开关
    public bool YinYueIsOn;
    public bool YinXiaoIsOn;

    public Image YinYue;
    public Image YinXiao;

    public Sprite Kai_Y;
    public Sprite Guan_Y;
    public Sprite Kai_X;
    public Sprite Guan_X;
    public Button YinYue_Btn;
    public Button YinXiao_Btn;

    private void Awake()
    {
        Btn_Close.onClick.AddListener(CloseUI);
        YinYue_Btn.onClick.AddListener(YinYueBtnClick);
        YinXiao_Btn.onClick.AddListener(YinXiaoBtnClick);
        ExitBtn.onClick.AddListener(OnClickExitBtn);
        ResetBtn.onClick.AddListener(OnClickResetBtn);
    }

    //点击重置按钮
    private void OnClickResetBtn()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        Debug.Log("点击重置按钮");
        GenrateWindowManager.Instance.ResetCurLevel();
        CloseUI();
    }

    //点击退出按钮
    private void OnClickExitBtn()
    {
        CloseUI();
        Debug.Log("点击退出按钮");
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        CutTo.instance.BackMainScene();
    }

    //关闭UI
    private void CloseUI()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        //隐藏UI
        this.gameObject.SetActive(false);
    }

    public override void ShowUI(OpenUIMsgType msg, object param, System.Action enterAction)
    {
        base.ShowUI(msg, param, enterAction);
        //加载游戏音乐音效开关
        Debug.Log("音乐->"+PlayerPrefs.GetInt("AudioYinYue"));
        Debug.Log("音效->" + PlayerPrefs.GetInt("AudioYinXiao"));

        // A missing key reads as 0, so a first run shows the unmuted state; any value other than 0
        // or 1 matches no case and leaves the flag and sprite unchanged. Only flags and icons are
        // set here, not volumes.
        switch (PlayerPrefs.GetInt("AudioYinYue"))
        {
            case 0:
                YinYueIsOn = false;
                YinYue.sprite = Kai_Y;
                break;
            case 1:
                YinYueIsOn = true;
                YinYue.sprite = Guan_Y;
                break;
        }
 
        switch (PlayerPrefs.GetInt("AudioYinXiao"))
        {
            case 0:
                YinXiaoIsOn = false;
                YinXiao.sprite = Kai_X;
                break;
            case 1:
                YinXiaoIsOn = true;
                YinXiao.sprite = Guan_X;
                break;
        }

    }

    //点击声音开关
    public void YinYueBtnClick()
    {

        // The flag is true while muted: unmuting restores AudioSources[0] to 0.5 and stores 0,
        // muting sets volume 0 and stores 1.
        if (YinYueIsOn)
        {
            YinYueIsOn = false;
            YinYue.sprite = Kai_Y;
             AudioManager.Instance.AudioSources[0].volume = 0.5f;
            PlayerPrefs.SetInt("AudioYinYue", 0);
        }
        else
        {
            YinYueIsOn = true;
            YinYue.sprite = Guan_Y;
            AudioManager.Instance.AudioSources[0].volume = 0;
            PlayerPrefs.SetInt("AudioYinYue", 1);
        }
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
    }

    public void YinXiaoBtnClick()
    {
        if (YinXiaoIsOn)
        {
            YinXiaoIsOn = false;
            YinXiao.sprite = Kai_X;
            // Sound effects use AudioSources[1] and return at full volume 1, unlike music's 0.5.
            AudioManager.Instance.AudioSources[1].volume = 1f;
            PlayerPrefs.SetInt("AudioYinXiao", 0);
        }
        else
        {
            YinXiaoIsOn = true;
            YinXiao.sprite = Guan_X;
            AudioManager.Instance.AudioSources[1].volume = 0;
            PlayerPrefs.SetInt("AudioYinXiao", 1);
        }
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
    }



}
