/*
 * One prop slot in the HUD. Init stores the prop row, loads its icon and reads the owned count
 * from PlayerData. With a count of zero the slot shows an add badge, and clicking opens the shop
 * for that prop id. Otherwise clicking asks GenrateWindowManager.UseProp and removes one prop only
 * when that returns true.
 */
using PriroNex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PropItem : MonoBehaviour
{
    [SerializeField]
    private Image ImageBG;
    [SerializeField]
    private GameObject CountBG;
    [SerializeField]
    private GameObject AddBG;
    [SerializeField]
    private Text TextCount;
    [SerializeField]
    private Button UserBtn;
    private PropsDate curPropsDate;
    /// <summary>
    /// Cached by UpdateUI, so a click acts on the count from the last refresh.
    /// </summary>
    private int Count;

    private void Awake()
    {
        UserBtn.onClick.AddListener(OnClickUserBtn);
    }

    private void OnClickUserBtn()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        if (Count == 0)
        {
            Debug.Log("打开购买道具窗口");
            UIMgr.Instance.OpenUI(UIType.ShopPanel, OpenUIMsgType.PropsID, curPropsDate.Id, null);
        }
        else
        {
            Debug.Log("使用道具curPropsDate.Id:" + curPropsDate.Id);
            if (GenrateWindowManager.Instance.UseProp(curPropsDate))
            {
                // The prop is deducted only after a successful use; the shown count changes at the
                // next UpdateUI.
                PlayerData.Instance.AddProp(curPropsDate.Id, -1);
            }
        }
    }

    public void Init(PropsDate data)
    {
        curPropsDate = data;
        ResourceMgr.Instance.LoadSprite(curPropsDate.PropsIconResourceID, (Sprite sprite) =>
        {
            ImageBG.sprite = sprite;
        });
        UpdateUI();

    }

    public void UpdateUI()
    {
        Count = PlayerData.Instance.GetPropCount(curPropsDate.Id);
        if (Count == 0)
        {
            CountBG.SetActive(false);
            TextCount.text = "";
            // At zero the count badge is hidden and the add badge shown, matching the shop branch
            // of the click handler.
            AddBG.gameObject.SetActive(true);
        }
        else
        {
            CountBG.SetActive(true);
            AddBG.gameObject.SetActive(false);
            TextCount.text = Count.ToString();
        }

    }

}
