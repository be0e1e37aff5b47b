/*
 * Shows a prop's detail popup when its button is clicked and hides it when the confirm button is
 * clicked. The prop id comes from the button's object name, and the count is copied from the
 * button's second child Text. The name, icon and story come from the prop table, and the icon is
 * set whenever its asynchronous load finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackBtnProp : MonoBehaviour
{
    public Button BtnProp;
    public GameObject PropExplain;
    public Image photo;
    public Text Name;
    public Text Num;
    public Text Story;
    public int PropID;
    public Button QueRen;

    // Start is called before the first frame update
    void Start()
    {
        BtnProp.onClick.AddListener(Explain);
        QueRen.onClick.AddListener(Close);
    }

    void Close()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        this.PropExplain.gameObject.SetActive(false);
    }


    void Explain()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        this.PropExplain.gameObject.SetActive(true);
        // int.Parse throws if the button's name is not a plain integer, so the name must be set to
        // the prop id before the first click.
        PropID = int.Parse(BtnProp.name);
        var propData = ExcelDataManager.Instance.mPropsDateSerialize.GetPropsDateData(PropID);
        Name.text = propData.PropsName;
        Num.text = "数量：<color=\"#A78B36\">" + BtnProp.transform.GetChild(1).GetComponent<Text>().text +
                   "</color> ";
        ResourceMgr.Instance.LoadSprite(propData.PropsIconResourceID, sp => { photo.sprite = sp; });
        Story.text = "<color=\"#EE4000\">" + propData.PropsExplain + "</color> ";
        Story.text = propData.PropsStroy + "<color=\"#71F222\">" +
                     propData.PropsExplain + "</color> !";
    }
}
