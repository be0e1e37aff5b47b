/*
 * Shows a panel explaining every prop in the props table, split into two lists by prop type.
 * ShowUI reads the table from ExcelDataManager. On its first call only, it asks ResourceMgr for
 * each prop's icon. Each row is cloned from the hidden Product template inside that icon's
 * callback, so a row appears only after its sprite has loaded. Type 1 rows go under
 * Imagetransform1 and type 2 rows under Imagetransform2; props of any other type get no row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using PriroNex;

public class PropExplain : BaseView
{
    public Button Btn_Close;

    public Dictionary<int, PropsDate> Props;

    public Transform Imagetransform1;
    public Transform Imagetransform2;

    public GameObject Product;

    private bool bListBuilt;

    // Start is called before the first frame update
    void Start()
    {

           Btn_Close.onClick.AddListener(()=>{
            CloseUI();

        });

        // The template stays hidden; only the clones made in ShowUI are switched on.
        Product.SetActive(false);
    }

    private void CloseUI()
    {
        gameObject.SetActive(false);
    }

    public override void ShowUI(OpenUIMsgType msg, object param, Action enterAction)
    {
        base.ShowUI(msg,param,enterAction);

        Props = ExcelDataManager.Instance.mPropsDateSerialize.DicPropsDates;
        Debug.Log("< 0");
        // The list is built once, at the first opening: reopening the panel adds nothing, even
        // before the icons have loaded, so the rows are not duplicated.
        if (!bListBuilt)
        {
            bListBuilt = true;
            Debug.Log("< 0");
            // Keys are read as 1 to Count, so the table must be numbered from 1 with no gaps: with
            // keys 1, 2 and 3 the loop reads 1, 2 and 3.
            for (int i = 0; i < Props.Count; i++)
            {
                    int id = Props[i + 1].Id;
                PropsDate data = ExcelDataManager.Instance.mPropsDateSerialize.GetPropsDateData(id);

                    ResourceMgr.Instance.LoadSprite(data.PropsIconResourceID, (sp =>
                    {
                        Debug.Log("3");
                        Debug.Log("5:" + (id));
                        // id is a local declared inside the loop, so each callback looks up its
                        // own prop rather than the last one the loop reached.
                        int PropsType = Props[id].PropsType;
                        Debug.Log("4:" + PropsType);
                        switch (PropsType)
                        {
                            case 1:
                                Debug.Log("1");
                                GameObject GO = GameObject.Instantiate(Product, Imagetransform1);
                                // The template's children must be in this order: 0 is the name
                                // text, 1 the icon image and 2 the description text.
                                GO.transform.GetChild(1).GetComponent<Image>().sprite = sp;
                                GO.transform.GetChild(0).GetComponent<Text>().text = data.PropsName;
                                GO.transform.GetChild(2).GetComponent<Text>().text = data.PropsExplain;
                                GO.SetActive(true);
                                break;
                            case 2:
                                Debug.Log("2");
                                GameObject GO1 = GameObject.Instantiate(Product, Imagetransform2);
                                GO1.transform.GetChild(1).GetComponent<Image>().sprite = sp;
                                GO1.transform.GetChild(0).GetComponent<Text>().text = data.PropsName;
                                GO1.transform.GetChild(2).GetComponent<Text>().text = data.PropsExplain;
                                GO1.SetActive(true);
                                break;
                            default:
                                break;
                        }

                    }));
            }
        }


    }
}
