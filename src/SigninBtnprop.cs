/*
 * Shows the reward popup for a sign-in day. The button's GameObject name is parsed as a sign-in
 * row id, and that row's PropsID picks a props row. The props row's name, icon and
 * story-plus-explanation fill the popup, and QueRen hides it again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PriroNex;
public class SigninBtnprop : MonoBehaviour
{
    public Button BtnPropq;
    public GameObject PropExplain;

    public Image photo;

    public Text Name;

    public Text Num;
    public Text Story;
    public int PropID;
    // Start is called before the first frame update
    void Start()
    {
        BtnPropq.onClick.AddListener(Explains);
        QueRen.onClick.AddListener(CloseExplain);

    }
    private void CloseExplain()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        this.PropExplain.gameObject.SetActive(false);
    }

    public Button QueRen;
    public void Explains()
    {
        Debug.Log("IDIDIDID" + PropID);
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        // A name that is not an integer makes int.Parse throw FormatException, and an unknown id
        // makes the lookup return null.
        SignInDate signIn = ExcelDataManager.Instance.mSignInDateSerialize.GetSignInDateData(int.Parse(BtnPropq.name));
        Debug.Log("ID" + BtnPropq.name);
        PropID = signIn.PropsID;
        Debug.Log("IDIDIDID" + PropID);

        // A PropsID of 99 leaves the popup closed.
        if (PropID != 99)
        {
            this.PropExplain.gameObject.SetActive(true);
            PropsDate data = ExcelDataManager.Instance.mPropsDateSerialize.GetPropsDateData(PropID);
            Name.text = data.PropsName;
            ResourceMgr.Instance.LoadSprite(data.PropsIconResourceID, (sp) =>
            {
                photo.sprite = sp;
            });
            Story.text = "<color=\"#EE4000\">" + data.PropsExplain + "</color> ";
            Story.text = (data.PropsStroy + "<color=\"#71F222\">" + data.PropsExplain + "</color> !");
        }


    }

}
