/*
 * Fills a shared purchase panel from a shop button's children and opens it when that button is
 * clicked.
 */
using PriroNex;
using UnityEngine;
using UnityEngine.UI;



public class Num_Image : MonoBehaviour
{
    public Button Btn_1;
    public int NUM;
    public GameObject BUY;
    public ProductBtn productbtn;
    void Start()
    {
        Btn_1.onClick.AddListener(BUY_Onclick);
    }


    public void BUY_Onclick()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        // The quantity comes from the fourth child's text and the item id from the button's name;
        // int.Parse throws if either is not an integer.
        NUM = int.Parse(Btn_1.transform.GetChild(3).GetComponent<Text>().text);
        productbtn.NUM1= int.Parse(Btn_1.transform.GetChild(3).GetComponent<Text>().text);
        Debug.Log("chuan");
        productbtn.TargetID = int.Parse(Btn_1.transform.name);
        productbtn.PSUM = int.Parse(Btn_1.transform.GetChild(3).GetComponent<Text>().text);
        productbtn.PRoduct.sprite = Btn_1.transform.GetChild(2).GetComponent<Image>().sprite;
        // DanJia runs only after TargetID, NUM1, PSUM and the product sprite are set on
        // productbtn.
        productbtn.DanJia();
        PriroNex.PropsDate propsDate = ExcelDataManager.Instance.mPropsDateSerialize.GetPropsDateData(int.Parse(Btn_1.transform.name));
        ResourceMgr.Instance.LoadSprite(propsDate.PropsNameResourceID, (Sprite sp) =>
        {
            // The name sprite is set in a callback, so it can arrive after the panel is already
            // shown.
            productbtn.Name_Image.sprite = sp;
        });

        BUY.SetActive(true);

        Debug.Log("打开购买的页面");
    }
}
