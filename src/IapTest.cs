/*
 * Test harness for in-app purchase calls: each button triggers one IapManager request.
 * ObtainProductInfo is called with 0, 1 or 2, and a purchase uses the product "0001". On start,
 * the serialized temp string is parsed as InAppPurchaseData and logged back as JSON, at error
 * level so it shows in filtered logs.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapTest : MonoBehaviour
{
    public string temp;
    public Button BtnLoadProduct;
    public Button BtnLoadProduct1;
    public Button BtnLoadProduct2;
    public Button BtnAddProduct;
    public Button BtnRecord;
    public Button BtnGotoPay;
    void Start()
    {
        BtnLoadProduct.onClick.AddListener(OnClickBtnLoadProduct);
        BtnLoadProduct1.onClick.AddListener(OnClickBtnLoadProduct1);
        BtnLoadProduct2.onClick.AddListener(OnClickBtnLoadProduct2);
        BtnGotoPay.onClick.AddListener(OnClickBtnGotoPay);
        BtnAddProduct.onClick.AddListener(OnClickBtnAddProduct);
        BtnRecord.onClick.AddListener(OnClickBtnRecord);
        // An empty or malformed temp makes FromJson fail or yield an empty object, so the log
        // shows what the parser read.
        InAppPurchaseData orderdata = JsonUtility.FromJson<InAppPurchaseData>(temp); 
        Debug.LogError("orderdata;" + JsonUtility.ToJson(orderdata));

    }

    private void OnClickBtnRecord()
    {
        IapManager.ObtainOwnedPurchaseRecord(0);
    }

    private void OnClickBtnAddProduct()
    {
        IapManager.ObtainOwnedPurchases(0);
    }

    private void OnClickBtnGotoPay()
    {
        IapManager.CreatePurchaseIntentReq("0001", 0);
    }

    private void OnClickBtnLoadProduct()
    {
        IapManager.ObtainProductInfo(0);
    }
    private void OnClickBtnLoadProduct1()
    {
        IapManager.ObtainProductInfo(1);
    }
    private void OnClickBtnLoadProduct2()
    {
        IapManager.ObtainProductInfo(2);
    }
}
