/*
 * Shows the shop: each ShowUI takes the props table from ExcelDataManager, clones the hidden
 * Product template once per row into Imagetransform, and, when the parameter is an int prop id,
 * fills the productbtn purchase box with that prop's value, icon, name sprite and explanation and
 * shows BUY. Closing hides both the panel and BUY.
 */
using DG.Tweening;
using PriroNex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : BaseView
{
    public Dictionary<int, PropsDate> Props;

    PropsDate Propslist;


    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button Btn_Close;

    public Transform Imagetransform;

    public GameObject Product;

    /// <summary>
    /// 购买框
    /// </summary>   
    public GameObject BUY;
    /// <summary>
    /// 道具开关
    /// </summary>
    public Button Btn_Change;

    public Button Btn_ShuoMing;

    public Animation qiuqiu;

    public ProductBtn productbtn;
    public void Onclick()
    {
        int sum = Props[0].PropsValue;
    }

    bool change;
    private void Awake()
    {
        change = true;
        if (!PlayerPrefs.HasKey("ChangeAnimation"))
        {
            PlayerPrefs.SetInt("ChangeAnimation", 0);
        }

        Btn_Close.onClick.AddListener(() => { CloseUI(); });
        Btn_Change.onClick.AddListener(() => { });
        Btn_ShuoMing.onClick.AddListener(PropsShuoMing);
        // The template stays inactive, and clones made from it start inactive too; each clone is
        // shown only once its icon has loaded.
        Product.SetActive(false);

    }
    public override void ShowUI(OpenUIMsgType msg, object param, Action enterAction)
    {
        base.ShowUI(msg, param, enterAction);
        Props = ExcelDataManager.Instance.mPropsDateSerialize.DicPropsDates;
        ProductList();
        Debug.Log("Product");
        // Only an int parameter fills and opens the purchase box; null or any other type skips it.
        if (param is int ID)
        {
            // Indexing Props throws KeyNotFoundException when ID is not a row id.
            productbtn.NUM1 = Props[ID].PropsValue;
            productbtn.SUM_Text.text = productbtn.NUM1.ToString();
            productbtn.TargetID = ID;
            productbtn.PSUM = Props[ID].PropsValue;
            ResourceMgr.Instance.LoadSprite(Props[ID].PropsIconResourceID, (sp) =>
            {
                productbtn.PRoduct.sprite = sp;
            });
            ResourceMgr.Instance.LoadSprite(Props[ID].PropsNameResourceID, (sp) =>
            {
                productbtn.Name_Image.sprite = sp;
            });
            PropsDate date = ExcelDataManager.Instance.mPropsDateSerialize.GetPropsDateData(ID);
            productbtn.ShuoMing_Text.text = date.PropsExplain;
            BUY.SetActive(true);
        }
    }

    private void CloseUI()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        this.gameObject.SetActive(false);
        BUY.SetActive(false);
    }

    private void PropsShuoMing()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        UIMgr.Instance.OpenUI(UIType.PropExplain, OpenUIMsgType.None, null, null);
    }

    /// <summary>
    /// 道具列表
    /// </summary>
    public void ProductList()
    {
        // Example: with only the template under Imagetransform the count is 1 and the list is
        // built. After seven clones it is 8 and this step is skipped.
        if (Imagetransform.childCount == 1)
        {
            if (Props.Count > 0)
            {
                for (int i = 0; i < Props.Count; i++)
                {
                    // Row ids are assumed to run from 1 to Count with no gaps, so a table of 7
                    // rows reads keys 1 through 7.
                    int Productid = Props[i + 1].Id;
                    PropsDate ProductDat = ExcelDataManager.Instance.mPropsDateSerialize.GetPropsDateData(Productid);
                    GameObject GO = Instantiate(Product, Imagetransform);

                    ResourceMgr.Instance.LoadSprite(ProductDat.PropsIconResourceID, (sp) =>
                    {
                        // Children 3 and 2 of the clone are taken as its value text and icon
                        // image, so this depends on the prefab's child order.
                        GO.transform.GetChild(3).GetComponent<Text>().text = ProductDat.PropsValue.ToString();
                        GO.transform.GetChild(2).GetComponent<Image>().sprite = sp;
                        GO.SetActive(true);
                        GO.transform.name = Productid.ToString();
                    });
                }
            }
        }
    }
}
