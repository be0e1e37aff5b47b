/*
 * Builds the gift-pack shop from the PayDare table when the panel is shown. Each pack marked
 * IsShow is cloned from one of two inactive templates by its Type. Texts are filled, and sprites
 * load through asynchronous callbacks that write into fixed child slots of the clone. The clone
 * and one child are renamed to the pack ID. Two more buttons close the panel or play a slide-out
 * animation forward; OnK plays the same animation backward.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GoldShopPanel : BaseView
{
    public Button Close_Btn;
    public Button Move_Btn;

    public Dictionary<int,PriroNex.PayDare> GiftBag;
    private PriroNex.PayDare Giftlist;

    public GameObject More_Image;
    public Animation More_Animation;

    public Transform Imagetransform_Type01;
    public Transform Imagetransform_Type02;

    public GameObject Gift_Type01;
    public GameObject Gift_Type02;

    public Image Label;
    public Image ShiZhuang;


    public Text Value_Type01;
    public Text Value_Type02;

    public Text[] ProductNume_Type01;
    public Text[] ProductNume_Type02;
    public GameObject Contentimage;
    public ScrollRect mScrollRect;



    private void Start()
    {
        Close_Btn.onClick.AddListener(CloseUI);
        Move_Btn.onClick.AddListener(Move_Onclick);
        // Templates start inactive, so clones are inactive too until their name sprite arrives.
        Gift_Type01.SetActive(false);
        Gift_Type02.SetActive(false);
    }

    void CloseUI()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        this.gameObject.SetActive(false);
    }
    public override void ShowUI(OpenUIMsgType msg, object param, System.Action enterAction)
    {
        base.ShowUI(msg, param, enterAction);

        GiftBag = ExcelDataManager.Instance.mPayDareSerialize.DicPayDares;
        GiftList();


    }

    public void GiftList() 
    {
        // Builds only while the type-1 container holds exactly one child; once type-1 cards are
        // added there, later ShowUI calls don't rebuild.
        if (Imagetransform_Type01.childCount == 1&&GiftBag.Count>0) 
        {
            // Keys must run 1..Count with no gaps, e.g. Count 3 reads keys 1, 2 and 3; a missing
            // key throws.
            for (int i = 0; i < GiftBag.Count; i++) 
            {
                // Declared inside the loop, so each sprite callback captures its own card, not the
                // last one built.
                GameObject GO;
                //此处+1是因为数据是从1开始的，不是从0开始
                int ID=GiftBag[i+1].Id;
                if (GiftBag[i+1].IsShow)
                {
                    PriroNex.PayDare GoldShop = ExcelDataManager.Instance.mPayDareSerialize.GetPayDareData(ID);

                    Debug.Log("ID->"+ID);


                    // Type 1 uses the first template and container; every other value uses the
                    // second.
                    if (GoldShop.Type == 1)
                    {
                        
                        GO = Instantiate(Gift_Type01, Imagetransform_Type01);
                        // Template child layout: 0 name, 1 label, 2 preview, 3 dress, 4 value
                        // image, 6 price, and 7 onward one reward slot per entry.
                        GO.transform.GetChild(6).transform.GetChild(0).GetComponent<Text>().text =GoldShop.PayValue.ToString()+"元";
                        for (int j = 0; j < GoldShop.RewardsPropsNum.Count; j++)
                        {
                            // The template must have a reward slot for every RewardsPropsNum
                            // entry, e.g. three counts fill children 7, 8 and 9.
                            GO.transform.GetChild(7+j).transform.GetChild(0).GetComponent<Text>().text = "x" + GoldShop.RewardsPropsNum[j].ToString();
                        }
                    }
                    else 
                    {
                        
                        GO = Instantiate(Gift_Type02, Imagetransform_Type02);
                        GO.transform.GetChild(6).transform.GetChild(0).GetComponent<Text>().text = GoldShop.PayValue.ToString() + "元";

                        // Type 2 needs at least three RewardsPropsID entries, since indexes 0–2
                        // are read.
                        ResourceMgr.Instance.LoadSprite(GoldShop.RewardsPropsID[0], (Sprite sp) =>
                        {
                            GO.transform.GetChild(7).GetComponent<Image>().sprite = sp;
                        });
                        ResourceMgr.Instance.LoadSprite(GoldShop.RewardsPropsID[1], (Sprite sp) =>
                        {
                            GO.transform.GetChild(8).GetComponent<Image>().sprite = sp;
                        });
                        ResourceMgr.Instance.LoadSprite(GoldShop.RewardsPropsID[2], (Sprite sp) =>
                        {
                            GO.transform.GetChild(9).GetComponent<Image>().sprite = sp;
                        });



                        for (int k = 0; k < GoldShop.RewardsPropsNum.Count; k++)
                        {
                            GO.transform.GetChild(7 + k).transform.GetChild(0).GetComponent<Text>().text = "x" + GoldShop.RewardsPropsNum[k].ToString();
                        }
                    }

                    GO.transform.name=ID.ToString();

                    // GoldShopProduct.Buy turns its buy button's name into the table key with
                    // int.Parse, so the name must be the plain ID.
                    GO.transform.GetChild(6).transform.name = ID.ToString();
                    


                    ResourceMgr.Instance.LoadSprite(GoldShop.PayNameId, (Sprite sp) =>
                    {
                        GO.transform.GetChild(0).GetComponent<Image>().sprite = sp;
                        // Activation waits for this sprite, so a card appears only once its name
                        // image has loaded.
                        GO.SetActive(true);
                    });
                    ResourceMgr.Instance.LoadSprite(GoldShop.PayValueId, (Sprite sp) =>
                    {
                        GO.transform.GetChild(4).GetComponent<Image>().sprite = sp;                        
                    });
                    // 6459 skips the dress image. ShiZhuang and Label are single panel fields, so
                    // the last card built decides whether they stay shown.
                    if (GoldShop.DressId != 6459)
                    {
                        ShiZhuang.gameObject.SetActive(true);
                        ResourceMgr.Instance.LoadSprite(GoldShop.DressId, (Sprite sp) =>
                        {
                            GO.transform.GetChild(3).GetComponent<Image>().sprite = sp;
                        });
                    }
                    else
                    {
                        ShiZhuang.gameObject.SetActive(false);
                    }
                    ResourceMgr.Instance.LoadSprite(GoldShop.AllPreviewId, (Sprite sp) =>
                    {
                        GO.transform.GetChild(2).GetComponent<Image>().sprite = sp;                        
                    });
                    if (GoldShop.LabelId != 6459)
                    {
                        Label.gameObject.SetActive(true);
                        Debug.Log("标签-->"+GoldShop.LabelId);
                        ResourceMgr.Instance.LoadSprite(GoldShop.LabelId, (Sprite sp) => 
                        {
                            GO.transform.GetChild(1).GetComponent<Image>().sprite = sp;
                        });
                    }
                    else 
                    {
                        Label.gameObject.SetActive(false);
                    }

                }

            }

        }
    }

    public void Move_Onclick() 
    {
        More_Animation.Play("Move");
        // Rewinds to the start at normal speed so the slide plays forward from the beginning each
        // time.
        More_Animation["Move"].time = 0;
        More_Animation["Move"].speed = 1;
        More_Animation.Play();
    }
    public void OnK() 
    {
        //更多回收
        More_Animation["Move"].time = More_Animation["Move"].clip.length;
        // Starting at the clip's end with speed -1 plays the slide in reverse.
        More_Animation["Move"].speed = -1;
        More_Animation.Play();
    }
}
