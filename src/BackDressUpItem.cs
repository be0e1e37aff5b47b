/*
 * Shows one outfit entry. Init loads its icon, and a click toggles whether it is the worn outfit
 * through PlayerData. The worn marker is refreshed whenever UpdateDressUp is broadcast while the
 * entry is enabled.
 */
using PriroNex;
using UnityEngine;
using UnityEngine.UI;

public class BackDressUpItem : MonoBehaviour
{
    [SerializeField] private Image ImageIcon;
    [SerializeField] private Button Btn;
    [SerializeField] private GameObject DressUpText;

    private PriroNex.DressUpDate curDressUpDate;

    private void Awake()
    {
        Btn.onClick.AddListener(OnClickBtn);
    }

    private void OnClickBtn()
    {
        // Clicking the outfit already worn sets the id to 0 and takes it off. For example, with
        // outfit 5 worn, clicking item 5 sets 0 and clicking item 7 sets 7.
        if (curDressUpDate.Id == PlayerData.Instance.CurDressUpID)
        {
            PlayerData.Instance.SetDressUpID(0);
            return;
        }

        PlayerData.Instance.SetDressUpID(curDressUpDate.Id);
    }

    private void OnEnable()
    {
        // This is paired with the removal in OnDisable, so a disabled or destroyed entry receives
        // no events.
        EventManager.AddListener(EventType.UpdateDressUp, UpdateDressUp);
    }


    private void OnDisable()
    {
        EventManager.RemoveListener(EventType.UpdateDressUp, UpdateDressUp);
    }


    private void UpdateDressUp(object obj)
    {
        UpdateDressUpText();
    }

    public void Init(PriroNex.DressUpDate dressUpDate)
    {
        curDressUpDate = dressUpDate;
        ResourceMgr.Instance.LoadSprite(curDressUpDate.IconResourceID, (sp) =>
        {
            ImageIcon.sprite = sp;
        });
        UpdateDressUpText();
    }

    private void UpdateDressUpText()
    {
        DressUpText.SetActive(curDressUpDate.Id == PlayerData.Instance.CurDressUpID);
    }
}
