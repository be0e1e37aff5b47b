/*
 * Drives the settings panel: music and sound-effect toggles, the player-name editor, the
 * user-agreement and privacy pop-ups, and a level label. Start wires every button once and
 * subscribes to the level-change event, and OnDestroy removes that subscription. ShowUI refreshes
 * the name and level from PlayerData and restores both toggles from PlayerPrefs. Each toggle
 * handler flips its flag, sets the matching AudioManager source volume and stores the new state,
 * so the next ShowUI reads it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPanel : BaseView
{
    public Button Btn_Close;

    public Button YinYue_Btn;
    public Button YinXiao_Btn;
    public Button YinSi_Btn;
    public Button YinSi_X;
    public Button YongHu_Btn;
    public Button YongHu_Btn_X;
    public Button CloseGame_Btn;

    public Sprite Kai_Y;
    public Sprite Guan_Y;
    public Sprite Kai_X;
    public Sprite Guan_X;

    /// <summary>
    /// True means the music is muted: the click handler pairs true with volume 0 and a stored value
    /// of 1.
    /// </summary>
    public bool YinYueIsOn;
    public bool YinXiaoIsOn;


    public Image YinYue;
    public Image YinXiao;
    public Image User_image;
    public Image Privacy_image;

    public GameObject Image_changeName;
    public InputField InPut_Name;
    public Button InPut_Btn;
    public Button InPut_Btn_QuXiao;
    public Button changeName_Btn;
    public Text Name;
    public Text LeveText;

    void Start()
    {
        Btn_Close.onClick.AddListener(() => {
            CloseUI();

        });

        YinYue_Btn.onClick.AddListener(YinYueBtnClick);
        YinXiao_Btn.onClick.AddListener(YinXiaoBtnClick);
        YinSi_Btn.onClick.AddListener(Privacy);
        YinSi_X.onClick.AddListener(Privacy_X);
        YongHu_Btn.onClick.AddListener(User);
        YongHu_Btn_X.onClick.AddListener(User_X);
        CloseGame_Btn.onClick.AddListener(CloseUI);

        InPut_Btn.onClick.AddListener(InputName);

        changeName_Btn.onClick.AddListener(changeName);
        InPut_Btn_QuXiao.onClick.AddListener(changeName_QuXiao);

        LeveText.text = string.Format("第{0}关",PlayerData.Instance.CurLevelID);
        // Level changes raised while the panel exists keep the label current even if ShowUI is not
        // called again.
        EventManager.AddListener(EventType.UpdateLevelText, UpdateLevelText);
    }

    private void OnDestroy()
    {
        EventManager.RemoveListener(EventType.UpdateLevelText, UpdateLevelText);
    }

    private void UpdateLevelText(object obj)
    {
        // Only int payloads update the label; any other object is ignored.
        if (obj is int CurLevelID)
        {
            Debug.Log("dengji");
            LeveText.text = string.Format("第{0}关",CurLevelID);
        }
    }
    private void CloseUI()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        gameObject.SetActive(false);

    }

    public override void ShowUI(OpenUIMsgType msg, object param, System.Action enterAction)
    {

        base.ShowUI(msg, param, enterAction);

        LeveText.text = string.Format("第{0}关",PlayerData.Instance.CurLevelID);
        Name.text = PlayerData.Instance.Name;

        // A missing key reads as 0 from PlayerPrefs, so a first run takes the unmuted branch;
        // stored values other than 0 or 1 leave the flag and icon as they were.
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
            default:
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
            default:
                break;
        }



    }

   /// <summary>
   /// 修改姓名
   /// </summary>
    public void changeName()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        InPut_Name.text = "";
        Image_changeName.gameObject.SetActive(true);       
    }

    /// <summary>
    /// Cancelling also clears the field, so half-typed text does not carry over to the next time
    /// the editor opens.
    /// </summary>
    public void changeName_QuXiao()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        InPut_Name.text = "";
        Image_changeName.gameObject.SetActive(false);
    }
    /// <summary>
    /// 姓名确定
    /// </summary>
    public void InputName()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        // An empty name is only logged; the editor closes either way because of the SetActive call
        // after the branch.
        if (InPut_Name.text == "")
        {
            Debug.Log("kong");
        }
        else
        {
            PlayerData.Instance.SaveName(InPut_Name.text);
            Debug.Log(PlayerData.Instance.Name);
            Name.text = InPut_Name.text;
            Debug.Log(InPut_Name.text);
            // The name is saved before Init runs, and the label is set from the field text rather
            // than read back from PlayerData.
            PlayerData.Instance.Init();
            Image_changeName.gameObject.SetActive(false);
        }
        Image_changeName.gameObject.SetActive(false);
    }

    #region 用户协议与隐私
    public void User()
    {
        User_image.gameObject.SetActive(true);
    }

    public void User_X()
    {
        User_image.gameObject.SetActive(false);
    }

    public void Privacy()
    {

        Privacy_image.gameObject.SetActive(true);
    }

    public void Privacy_X()
    {
        Privacy_image.gameObject.SetActive(false);
    }
    #endregion

    public void YinYueBtnClick()
    {
        if (YinYueIsOn)
        {
            YinYueIsOn = false;
            YinYue.sprite = Kai_Y;
            // Unmuting restores the music to half volume, not full; this handler treats
            // AudioSources[0] as music and the effects handler uses AudioSources[1].
            AudioManager.Instance.AudioSources[0].volume = 0.5f;

            PlayerPrefs.SetInt("AudioYinYue", 0);
            Debug.Log("音乐设置->" + PlayerPrefs.GetInt("AudioYinYue"));
        }
        else
        {
            YinYueIsOn = true;
            YinYue.sprite = Guan_Y;
            AudioManager.Instance.AudioSources[0].volume = 0.0f;

             PlayerPrefs.SetInt("AudioYinYue", 1);
            Debug.Log("音乐设置->" + PlayerPrefs.GetInt("AudioYinYue"));
        }
        // The click sound plays only after the new volume has been applied.
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
    }

    public void YinXiaoBtnClick()
    {
        if (YinXiaoIsOn)
        {
            YinXiaoIsOn = false;
            YinXiao.sprite = Kai_X;
            // Effects come back at full volume, unlike the music toggle's 0.5.
            AudioManager.Instance.AudioSources[1].volume = 1f;


            PlayerPrefs.SetInt("AudioYinXiao", 0);
        }
        else
        {
            YinXiaoIsOn = true;
            YinXiao.sprite = Guan_X;
            AudioManager.Instance.AudioSources[1].volume = 0.0f;

            PlayerPrefs.SetInt("AudioYinXiao", 1);
        }
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
    }
}
