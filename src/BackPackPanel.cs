/*
 * Backpack window that lists either owned props or owned outfits under Imagetransform. ShowUI
 * loads the prop dictionary and outfit list from the table data and opens the prop tab. The two
 * tab buttons rebuild the list only when switching tabs. Each rebuild destroys the entries kept in
 * btnList, then instantiates one copy of the matching template for each item whose count in
 * PlayerData is not zero.
 */
using System.Collections.Generic;
using PriroNex;
using UnityEngine;
using UnityEngine.UI;

public class BackPackPanel : BaseView
{
    public Button Close_Btn;
    [SerializeField] private Button BtnProp;
    [SerializeField] private Button BtnDressUp;
    public Dictionary<int, PropsDate> Props;
    private List<DressUpDate> DressUpDates;
    List<GameObject> btnList = new List<GameObject>();

    PropsDate Propslist;
    public Transform Imagetransform;
    public GameObject Product;


    public GameObject DressUpPrefab;

    public enum WindowType
    {
        Props,
        DressUp,
    }

    /// <summary>
    /// This defaults to Props, so the prop tab button does nothing until the dress-up tab has been
    /// shown.
    /// </summary>
    private WindowType curType;

    private void Start()
    {
        Close_Btn.onClick.AddListener(CloseUI);
        // The templates are hidden so that only their instantiated copies appear.
        Product.SetActive(false);
        DressUpPrefab.SetActive(false);
        BtnProp.onClick.AddListener(OnClickBtnProp);
        BtnDressUp.onClick.AddListener(OnClickBtnDressUp);
    }

    private void OnClickBtnDressUp()
    {
        if (curType == WindowType.DressUp)return;
        ShowDressUp();
    }

    private void OnClickBtnProp()
    {
        if (curType == WindowType.Props)return;
        ShowProps();
    }

    /// <summary>
    /// Hides the panel at once. UIMgr.CloseUI calls through a BaseView reference, so it runs the
    /// animated BaseView.CloseUI instead, because this method does not override it.
    /// </summary>
    void CloseUI()
    {
        gameObject.SetActive(false);
    }

    public override void ShowUI(OpenUIMsgType msg, object param, System.Action enterAction)
    {
        base.ShowUI(msg, param, enterAction);
        Props = ExcelDataManager.Instance.mPropsDateSerialize.DicPropsDates;
        DressUpDates = ExcelDataManager.Instance.mDressUpDateSerialize.mDressUpDates;
        ShowProps();
    }


    public void ShowProps()
    {
        curType = WindowType.Props;
        // The rebuild runs only when Imagetransform already has a child; with none, nothing is
        // cleared or created.
        if (Imagetransform.childCount >= 1)
        {
            for (int i = 0; i < btnList.Count; i++)
            {
                Destroy(btnList[i].gameObject);
            }

            btnList.Clear();

            if (Props.Count > 0)
            {
                for (int i = 0; i < Props.Count; i++)
                {
                    // Keys are read as 1 through Props.Count, so the dictionary must hold
                    // consecutive ids starting at 1; with 3 entries it reads keys 1, 2 and 3.
                    int productid = Props[i + 1].Id;
                    if (PlayerData.Instance.GetPropCount(productid) != 0)
                    {
                        var propsDate = ExcelDataManager.Instance.mPropsDateSerialize.GetPropsDateData(productid);
                        // Each copy inherits the template's inactive state and is shown only after
                        // its icon loads.
                        GameObject GO = Instantiate(Product, Imagetransform);
                        // Listed at once, so a rebuild before the sprite loads clears it too.
                        btnList.Add(GO);
                        ResourceMgr.Instance.LoadSprite(propsDate.PropsIconResourceID, (sp) =>
                        {
                            // This skips entries that a later rebuild destroyed before their
                            // sprite arrived.
                            if (GO == null) return;
                            GO.transform.GetChild(0).GetComponent<Image>().sprite = sp;
                            GO.transform.GetChild(1).GetComponent<Text>().text =
                                PlayerData.Instance.GetPropCount(productid).ToString();
                            GO.SetActive(true);
                            // Child 0 gets the icon and child 1 gets the count. The object's name
                            // becomes the prop id, which is the form BackBtnProp.Explain parses.
                            GO.transform.name = productid.ToString();
                        });
                    }
                }
            }
        }
    }

    public void ShowDressUp()
    {
        curType = WindowType.DressUp;
        if (Imagetransform.childCount >= 1)
        {
            for (int i = 0; i < btnList.Count; i++)
            {
                Destroy(btnList[i].gameObject);
            }

            btnList.Clear();

            if (DressUpDates.Count > 0)
            {
                for (int i = 0; i < DressUpDates.Count; i++)
                {
                    int id = DressUpDates[i].Id;

                    if (PlayerData.Instance.GetDressUpCount(id) != 0)
                    {
                        // Outfit entries are shown at once, and BackDressUpItem.Init sets the icon
                        // and the worn marker.
                        GameObject item = Instantiate(DressUpPrefab, Imagetransform);
                        item.SetActive(true);

                        item.GetComponent<BackDressUpItem>().Init(DressUpDates[i]);

                        btnList.Add(item);
                    }
                }
            }
        }
    }
}
