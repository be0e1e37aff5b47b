/*
 * Stores the player's count of each of seven props as PlayerPrefs integers, one key per prop.
 * Start creates any missing key with 0. Counts are read and written either by key string or by an
 * ID from 1 to 7, which the switches map in order to XiangPiCa, CaiHong, MoFaBang, ChangJingLu,
 * TianShi, ShuiJingQiu and MoFaChui. Other scripts reach it through the static instance.
 */
using UnityEngine;
//道具数量数据存储
public class ProductDataSave : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is usable only after this object has awakened; a second copy would
    /// replace it.
    /// </summary>
    public static ProductDataSave instance;

    //橡皮
    string XiangPiCa;
    //彩虹
    string CaiHong;
    //魔法棒
    string MoFaBang;
    //长颈鹿道具
    string ChangJingLu;
    //鸟人
    string TianShi;
    //水晶球
    string ShuiJingQiu;
    //魔法锤(铁锤)
    string MoFaChui;

    int Num;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // The HasKey guards keep existing counts and create only absent keys at 0.
        if (!PlayerPrefs.HasKey("XiangPiCa"))
            PlayerPrefs.SetInt("XiangPiCa", 0);
        if (!PlayerPrefs.HasKey("CaiHong"))
            PlayerPrefs.SetInt("CaiHong", 0);
        if (!PlayerPrefs.HasKey("MoFaBang"))
            PlayerPrefs.SetInt("MoFaBang", 0);
        if (!PlayerPrefs.HasKey("ChangJingLu"))
            PlayerPrefs.SetInt("ChangJingLu", 0);
        if (!PlayerPrefs.HasKey("TianShi"))
            PlayerPrefs.SetInt("TianShi", 0);
        if (!PlayerPrefs.HasKey("ShuiJingQiu"))
            PlayerPrefs.SetInt("ShuiJingQiu", 0);
        if (!PlayerPrefs.HasKey("MoFaChui"))
            PlayerPrefs.SetInt("MoFaChui", 0);
    }


    /// <summary>
    /// 获取道具数量(p/s:key值为道具中文全拼)
    /// </summary>
    /// <param name="ProductName"></param>
    /// <returns></returns>
    public int GetProduct(string ProductName)
    {
        // A key that was never set reads as 0.
        return PlayerPrefs.GetInt(ProductName);
    }
 
    /// <summary>
    /// 添加道具数量(p/s:key值为道具中文全拼)
    /// </summary>
    /// <param name="ProductName"></param>
    /// <param name="Num"></param>
    public void AddProduct(string ProductName,int Num)
    {
        // Replaces the stored count with Num rather than adding to it; AddProductInt is the
        // version that adds.
        PlayerPrefs.SetInt(ProductName, Num);
    }

    /// <summary>
    /// 获取道具数量(枚举)
    /// </summary>
    /// <param name="ProductID"></param>
    /// <returns></returns>
    public int GetProductInt(int ProductID)
    {
        // ID 3 reads MoFaBang. An ID outside 1 to 7 leaves the Num field unchanged, so the method
        // returns the previous call's value, or 0 before any call.
        switch (ProductID)
        {
            case 1://橡皮
                Num = PlayerPrefs.GetInt("XiangPiCa");
                break;
            case 2://彩虹
                Num = PlayerPrefs.GetInt("CaiHong");
                break;
            case 3://魔法棒
                Num = PlayerPrefs.GetInt("MoFaBang");
                break;
            case 4://长脖鹿
                Num = PlayerPrefs.GetInt("ChangJingLu");
                break;
            case 5://鸟人
                Num = PlayerPrefs.GetInt("TianShi");
                break;
            case 6://水晶球
                Num = PlayerPrefs.GetInt("ShuiJingQiu");
                break;
            case 7://魔法锤
                Num = PlayerPrefs.GetInt("MoFaChui");
                break;

        }
        Debug.Log(Num);
        return Num;//道具库存
    }

    /// <summary>
    /// 添加道具数量(枚举)
    /// </summary>
    /// <param name="ProductID"></param>
    /// <param name="ProductNum"></param>
    public void AddProductInt(int ProductID,int ProductNum)
    {
        // Each case adds ProductNum to the stored count, so a negative ProductNum spends props;
        // XiangPiCa at 2 plus 3 becomes 5. IDs outside 1 to 7 change nothing.
        switch (ProductID)
        {
            case 1://橡皮
                Debug.Log("存" + 1);
                PlayerPrefs.SetInt("XiangPiCa", PlayerPrefs.GetInt("XiangPiCa") + ProductNum);
                   
                Debug.Log("橡皮的数量是->" + PlayerPrefs.GetInt("XiangPiCa"));

                break;
            case 2://彩虹
                Debug.Log("存" + 2);
                PlayerPrefs.SetInt("CaiHong", (PlayerPrefs.GetInt("CaiHong")) + ProductNum);
                Debug.Log("彩虹的数量是->" + PlayerPrefs.GetInt("CaiHong"));
                break;
            case 3://魔法棒
                Debug.Log("存" + 3);
                PlayerPrefs.SetInt("MoFaBang", PlayerPrefs.GetInt("MoFaBang") + ProductNum);
                Debug.Log("魔杖的数量是->" + PlayerPrefs.GetInt("MoFaBang"));
                break;
            case 4://长脖鹿
                Debug.Log("存" + 4);
                PlayerPrefs.SetInt("ChangJingLu", PlayerPrefs.GetInt("ChangJingLu") + ProductNum);
                Debug.Log("长脖子鹿的数量是->" + PlayerPrefs.GetInt("ChangJingLu"));
                break;
            case 5://鸟人
                Debug.Log("存" + 5);
                PlayerPrefs.SetInt("TianShi", PlayerPrefs.GetInt("TianShi") + ProductNum);
                Debug.Log("鸟人的数量是->" + PlayerPrefs.GetInt("TianShi"));
                break;
            case 6://水晶球
                Debug.Log("存" + 6);
                PlayerPrefs.SetInt("ShuiJingQiu", PlayerPrefs.GetInt("ShuiJingQiu") + ProductNum);
                Debug.Log("水晶球的数量是->" + PlayerPrefs.GetInt("ShuiJingQiu"));
                break;
            case 7://魔法锤
                Debug.Log("存" + 7);
                PlayerPrefs.SetInt("MoFaChui", PlayerPrefs.GetInt("MoFaChui") + ProductNum);
                Debug.Log("锤子的数量是->" + PlayerPrefs.GetInt("MoFaChui"));
                break;

        }
    }
}
