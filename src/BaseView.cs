/*
 * Base class for UI views. ShowUI activates the view and plays the open animation, calling
 * enterAction only when the animation ends. CloseUI plays the close animation and then deactivates
 * the view.
 */
using DG.Tweening;
using UnityEngine;

public class BaseView : MonoBehaviour
{
    public UIType mUiType;

    public virtual void ShowUI(OpenUIMsgType msg, object param, System.Action enterAction)
    {
        this.gameObject.SetActive(true);

        Util.DoOpenAnim(this.transform, () =>
        {
            enterAction?.Invoke();
        });
           
    }


    public virtual void CloseUI()
    {
        Util.DoCloseAnim(this.transform,()=>
        {
            gameObject.SetActive(false);
        });
    }
}
