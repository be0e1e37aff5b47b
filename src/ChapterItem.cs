/*
 * Chapter card. Init stores the section and the click callback and draws the card locked or
 * unlocked, as ChapterManager decides. Clicking the card plays a sound and passes the section to
 * the callback. The lock button either shows a toast or opens the purchase panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterItem : MonoBehaviour
{
    [SerializeField] private Button _button;

    [SerializeField] private Image ImageBG;
    [SerializeField] private Image ImageLockBG;
    [SerializeField] private GameObject LockGO;
    [SerializeField] private Text TextName;
    [SerializeField] private Button BtnLock;


    System.Action<PriroNex.SectionData> onClickAction;
    PriroNex.SectionData mData;

    private void Awake()
    {
        _button.onClick.AddListener(OnClick);
        BtnLock.onClick.AddListener(OnClickBtnLock);
    }

    private void OnClickBtnLock()
    {
        // Sections with a LockID above 1 only show a two-second toast; a LockID of 0 or 1 opens
        // the purchase panel through UIMgr.ShowProduct.
        if (mData.LockID > 1)
        {
            UIMgr.Instance.ShowToast("敬请期待", 2f);
            return;
        }

        UIMgr.Instance.ShowProduct();
    }

    public void Init(PriroNex.SectionData data, System.Action<PriroNex.SectionData> action)
    {
        mData = data;
        onClickAction = action;
        if (ChapterManager.Instance.IsLockChapter(data))
        {
            ImageBG.gameObject.SetActive(false);
            LockGO.SetActive(true);
            TextName.text = data.Name;
            // A LockSprite of 0 means there is no lock image, so the lock background is hidden.
            if (data.LockSprite != 0)
            {
                ImageLockBG.gameObject.SetActive(true);
                ResourceMgr.Instance.LoadSprite(data.LockSprite, (sprite) => { ImageLockBG.sprite = sprite; });
            }
            else
            {
                ImageLockBG.gameObject.SetActive(false);
            }
        }
        else
        {
            ImageBG.gameObject.SetActive(true);
            LockGO.SetActive(false);
            ResourceMgr.Instance.LoadSprite(data.BackgroudSprite, (sprite) => { ImageBG.sprite = sprite; });
        }
    }


    private void OnClick()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        onClickAction?.Invoke(mData);
    }
}
