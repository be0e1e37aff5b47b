/*
 * Handles one gift-pack card's purchase and reward popup. Buy reads the pack ID from the buy
 * button's name, looks up its entry and sends a purchase request with that entry's HuaWeiID. While
 * enabled, the card listens for the consume event. When the event payload matches the card's
 * HuaWeiID, it shows the popup with the reward counts and images.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GoldShopProduct : MonoBehaviour
{
    public Button BuyBtn;
    public Button Btn_Close;
    public Button Btn_Close2;

    public int GID;

    public GameObject ShowGetProp;
    public Text[] PropNum;
    public Image  Name;
    public Image  ShiZhuang;
    public Image  GlodNum;

    public Dictionary<int, PriroNex.PayDare> GiftBag;

    private void Start()
    {
        BuyBtn.onClick.AddListener(Buy);
        Btn_Close.onClick.AddListener(Close);
        Btn_Close2.onClick.AddListener(Close);
    }

    private void Close()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        ShowGetProp.SetActive(false);
        Debug.Log("关闭");
    }

    private void OnEnable()
    {
        EventManager.AddListener(EventType.ConsumeOwnedPurchase, ConsumeOwnedPurchase);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener(EventType.ConsumeOwnedPurchase, ConsumeOwnedPurchase);
    }

    private void ConsumeOwnedPurchase(object obj)
    {
        // GiftBag stays null until Buy runs, so cards never bought ignore the event; only a
        // payload equal to this card's HuaWeiID counts.
        if (obj is string result && GiftBag != null && result == GiftBag[GID].HuaWeiID)
        {
            BuySuccess();
        }
    }

    public void Buy()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        GiftBag = ExcelDataManager.Instance.mPayDareSerialize.DicPayDares;
        // Throws if the button name is not a plain integer, and the lookup throws if the key is
        // absent.
        GID = int.Parse(BuyBtn.name);
        Debug.Log("购买按钮 GiftBag[GID].HuaWeiID:" + GiftBag[GID].HuaWeiID);
        IapManager.CreatePurchaseIntentReq(GiftBag[GID].HuaWeiID, 0);
    }

    void BuySuccess()
    {
        PriroNex.PayDare GoldShop = GiftBag[GID];
        ShowGetProp.SetActive(true);
        for (int i = 0; i < GoldShop.RewardsPropsNum.Count; i++)
        {
            // PropNum needs at least as many entries as RewardsPropsNum.
            PropNum[i].text = GoldShop.RewardsPropsNum[i].ToString();
        }
        // With 6459 no dress sprite is loaded, so ShiZhuang keeps whatever sprite it had before.
        if (GoldShop.DressId != 6459)
        {
            ResourceMgr.Instance.LoadSprite(GoldShop.DressId, (Sprite sp) =>
            {
                ShiZhuang.sprite = sp;
            });
        }

        ResourceMgr.Instance.LoadSprite(GoldShop.PayNameId, (Sprite sp) =>
        {
            Name.sprite = sp;
        });
        ResourceMgr.Instance.LoadSprite(GoldShop.PayValueId, (Sprite sp) =>
        {
            GlodNum.sprite = sp;
        });
    }
}
