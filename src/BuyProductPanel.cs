/*
 * Purchase popup. The buy button starts a purchase request with the HuaWeiID of pay table entry 7.
 * The panel hides when its close button is clicked, or when SetLockID is broadcast, which it only
 * hears between OnEnable and OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyProductPanel : MonoBehaviour
{
    [SerializeField] private Button BtnBuy;
    [SerializeField] private Button BtnClose;

    private void Start()
    {
        BtnBuy.onClick.AddListener(OnClickBtnBuy);
        BtnClose.onClick.AddListener(OnClickCloseBtn);
    }

    private void OnEnable()
    {
        EventManager.AddListener(EventType.SetLockID, PurchaseIntentReqReturnSuccess);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener(EventType.SetLockID, PurchaseIntentReqReturnSuccess);
    }

    private void PurchaseIntentReqReturnSuccess(object obj)
    {
        gameObject.SetActive(false);
    }

    private void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }

    private void OnClickBtnBuy()
    {
        IapManager.CreatePurchaseIntentReq(ExcelDataManager.Instance.mPayDareSerialize.GetPayDareData(7).HuaWeiID, 0);
    }

    private void Update()
    {
    }
}
