/*
 * Purchase dialog for one prop, where NUM1 is the unit price, PNum the chosen quantity and PSUM
 * the shown total. Plus and minus change the quantity, and confirm either charges the player and
 * adds the props or, when money falls short, opens the gold shop. Confirming, cancelling and
 * closing all hide BUY and reset the quantity to 1.
 */
using UnityEngine;
using UnityEngine.UI;
public class ProductBtn : MonoBehaviour
{
    public Button Btn_QueDing;
    public Button Btn_QuXiao;
    public Button Btn_Close;
    public Button Btn_jia;
    public Button Btn_jian;

    public Text Num_Text;
    public Text SUM_Text;
    public Text ShuoMing_Text;

    public Image PRoduct;

    public GameObject BUY;

    public int PNum;
    public int PSUM;
    public int NUM1;
    public int TargetID;


    public Num_Image numimage;
    public Image Name_Image;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("购买页");
        PNum = 1;
        SUM_Text.text = NUM1.ToString();
        Num_Text.text = PNum.ToString();
        Btn_Close.onClick.AddListener(Close_Onclick);
        Btn_jia.onClick.AddListener(Add);
        Btn_jian.onClick.AddListener(Lessen);
        Btn_QueDing.onClick.AddListener(QueDing);
        Btn_QuXiao.onClick.AddListener(Close_Onclick);

    }
 
    //初始化数量
    public void DanJia()
    {
        Debug.Log("qu");
        SUM_Text.text = NUM1.ToString();
        // TargetID must be set before this call, as it keys the props table that supplies the
        // description.
        PriroNex.PropsDate propsDate = ExcelDataManager.Instance.mPropsDateSerialize.GetPropsDateData(TargetID);
        ShuoMing_Text.text = propsDate.PropsExplain;
    }
    //点击关闭按钮
    public void Close_Onclick()
    {
        BUY.SetActive(false);
        numimage.NUM = 1;
        PNum = 1;
        Num_Text.text = "1";
        SUM_Text.text = NUM1.ToString();

    }
    //添加按钮
    public void Add()
    {
        PNum++;
        Debug.Log("+:" + NUM1);

        PSUM = PNum * NUM1;
        Num_Text.text = PNum.ToString();
        SUM_Text.text = PSUM.ToString();
        Debug.Log("+:" + PNum);
        Debug.Log("+:" + PSUM);
    }
    //减少按钮
    public void Lessen()
    {
        // Quantity stays at least 1, so the total never falls under the unit price.
        if (PNum > 1)
        {
            PNum--;
            PSUM=PNum * NUM1;
            Num_Text.text = PNum.ToString();
            SUM_Text.text = PSUM.ToString();
            Debug.Log("-:" + PNum);
            Debug.Log("-:" + PSUM);

        }

    }
    //确定按钮
    public void QueDing()
    {
        // Recomputed here so the total is current even if the quantity never changed. NUM1 50 with
        // PNum 3 gives 150; with 120 money the gold shop opens and nothing is bought.
        PSUM = PNum * NUM1;
        //购买扣钱

        if (PlayerData.Instance.Money >= PSUM) {
            //购买扣钱
            PlayerData.Instance.AddMoney(-PSUM);
            //购买增加道具
            PlayerData.Instance.AddProp(TargetID, PNum);

        }else
        {
            UIMgr.Instance.OpenUI(UIType.GoldShopPanel,OpenUIMsgType.None,null,null);
            //余额不足的反馈
        }
        BUY.SetActive(false);
        numimage.NUM = 1;
        PNum = 1;
        Num_Text.text = "1";
        SUM_Text.text = NUM1.ToString();
    }
}
