/*
 * A reward panel view that defers showing to BaseView and hides its own GameObject when CloseUI
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using PriroNex;

public class BossRewardPanel : BaseView
{
    void CloseUI()
    {
        this.gameObject.SetActive(false);

    }
    public override void ShowUI(OpenUIMsgType msg, object param, System.Action enterAction)
    {
        base.ShowUI(msg, param, enterAction);
    }  

}
