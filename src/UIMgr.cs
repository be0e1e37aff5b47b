/*
 * Persistent UI manager that opens views by UIType, according to the UILevel in their UI data.
 * Level 1 views replace one another and are tracked in CurOneUI, level 2 views replace one another
 * and are tracked in CurUI, and level 3 views are simply shown on top. A view is loaded from its
 * prefab on first open, parented under the layer transform for its level and cached in UIDic, and
 * later opens reuse it. Init needs the table data loaded, because OpenUI reads UiDatas; the
 * manager also owns the toast, loading indicator, mask and purchase panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PriroNex;
using UnityEngine;
using UnityEngine.UI;

public class UIMgr : MonoBehaviour
{
    [HideInInspector] public Camera UICamera; //UI相机
    [HideInInspector] public BaseView CurUI; //当前打开的二级UI
    [HideInInspector] public BaseView CurOneUI; //当前打开的所有一级界面下的所有UI
    public static UIMgr Instance;

    //所有UI
    public Dictionary<UIType, BaseView> UIDic = new Dictionary<UIType, BaseView>();

    //UI数据
    public Dictionary<int, UIData> UiDatas;

    //存放UI的层次
    public List<Transform> UiLevelTransforms = new List<Transform>();

    //漂浮文字组件
    [SerializeField] private CanvasGroup ToastImage;
    [SerializeField] private Text TextToast;

    //指示器
    [SerializeField] private GameObject LoadingGO;

    //遮罩
    [SerializeField] private GameObject MaskGO;

    //不移除按钮点击功能 锁屏
    [SerializeField] private NoticePanel mNoticePanel;

    [SerializeField] private Text TextLoading;

    //UI根节点的RectTransform
    [HideInInspector] public RectTransform RectTransform;
    [SerializeField] private GameObject BuyProductGO;

    private void Awake()
    {
        // Each new instance replaces the static reference, and DontDestroyOnLoad keeps this one
        // across scene loads.
        Instance = this;
        DontDestroyOnLoad(this);
        RectTransform = GetComponent<RectTransform>();
        CloseLoading();
        CloseMask();
        mNoticePanel.gameObject.SetActive(false);
        ToastImage.gameObject.SetActive(false);
        BuyProductGO.SetActive(false);
        TextToast.text = "";
        // String payloads of ShowTextContent become toasts through the object overload; other
        // payloads are ignored.
        EventManager.AddListener(EventType.ShowTextContent, ShowToast);
    }

    public void Init()
    {
        UiDatas = ExcelDataManager.Instance.mUIDataSerialize.DicUIDatas;
        OpenUI(UIType.LoginView);
    }

    private void OnDestroy()
    {
        EventManager.RemoveListener(EventType.ShowTextContent, ShowToast);
    }

    void OpenNoticePanel(object obj)
    {
        mNoticePanel.ShowUI(obj);
    }

    public void ShowProduct()
    {
        BuyProductGO.SetActive(true);
    }

    //开启UI
    public void OpenUI(UIType uiType, OpenUIMsgType msg = OpenUIMsgType.None, object param = null,
        Action enterAction = null)
    {
        // UiDatas is keyed by the enum's int value. An unknown type throws, and a UILevel outside
        // 1 to 3 opens nothing.
        curUIData = UiDatas[(int)uiType];
        switch (curUIData.UILevel)
        {
            case 1:
                OpenLevelOneUI(uiType, msg, param, enterAction);
                break;
            case 2:
                OpenLevelTwoUI(uiType, msg, param, enterAction);
                break;
            case 3:
                OpenLevelThreeUI(uiType, msg, param, enterAction);
                break;
        }
    }

    public void CloseCurUI()
    {
        // MainUI is never closed this way. CurUI is not cleared after closing, but CloseUI skips
        // views that are already inactive, so repeated calls do nothing.
        if (CurUI == null || CurUI.mUiType == UIType.MainUI) return;
        CloseUI(CurUI.mUiType);
    }

    public void CloseCurOneUI()
    {
        if (CurOneUI == null) return;
        CloseUI(CurOneUI.mUiType);
    }

    public void CloseUI(UIType type)
    {
        // Views that were never created, or are already hidden, are skipped.
        if (UIDic.ContainsKey(type) && UIDic[type].isActiveAndEnabled)
        {
            UIDic[type].CloseUI();
        }
    }

    //显示指示器
    public void ShowLoading(string content = "")
    {
        LoadingGO.SetActive(true);
        TextLoading.text = content;
    }

    //关闭指示器
    public void CloseLoading()
    {
        LoadingGO.SetActive(false);
    }

    //显示遮罩（屏蔽屏幕）
    public void ShowMask()
    {
        MaskGO.SetActive(true);
    }

    //关闭遮罩 
    public void CloseMask()
    {
        MaskGO.SetActive(false);
    }

    private void OpenLevelThreeUI(UIType uiType, OpenUIMsgType msg = OpenUIMsgType.None, object param = null,
        Action enterAction = null)
    {
        OpenUIBase(uiType, msg, param, enterAction);
    }

    private void OpenLevelOneUI(UIType uiType, OpenUIMsgType msg = OpenUIMsgType.None, object param = null,
        Action enterAction = null)
    {
        CloseCurUI(); //确保 一级界面打开前 隐藏了二级界面
        // The level 2 view has already been closed by the time of this early return.
        if (CurOneUI != null && uiType == CurOneUI.mUiType) return; //防止同个一级UI重复开两个

        CloseCurOneUI(); //防止两个一级页面出现相同情况
        // CurOneUI changes only when the open animation ends, so until then it still names the
        // previous view.
        enterAction += () =>
        {
            CurOneUI = UIDic[uiType]; //此处如果开一级界面是加载  则在此处设置为当前展示的界面不用在ManUIMgr设置CurOneUI
        };
        OpenUIBase(uiType, msg, param, enterAction);
    }

    private void OpenLevelTwoUI(UIType uiType, OpenUIMsgType msg = OpenUIMsgType.None,
        object param = null, Action enterAction = null)
    {
        CloseCurUI(); //当前显示的二级界面 较少

        enterAction += () =>
        {
            CurUI = UIDic[uiType]; //此处如果开二级界面是加载  则在此处设置为当前展示的界面 不在ManUIMgr设置CurUI
        };
        OpenUIBase(uiType, msg, param, enterAction);
    }

    //开启UI的一些共性操作抽取函数
    private void OpenUIBase(UIType uiType, OpenUIMsgType msg, object param,
        Action enterAction)
    {
        //如果没有，则先创建。如果有，则直接显示
        if (!UIDic.ContainsKey(uiType))
        {
            CreateUI(uiType, msg, param, enterAction);
        }
        else
        {
            // Moving the view to the last sibling draws it above the others in its layer.
            UIDic[uiType].GetComponent<RectTransform>().SetAsLastSibling(); //显示在最上方
            UIDic[uiType].ShowUI(msg, param, enterAction);
        }
    }

    //UI路径
    private const string UIPath = "Prefabs/UI/";
    private UIData curUIData;

    /// <summary>
    /// Loading may complete later; the callback takes the layer from this view's own UI data, and a
    /// view created meanwhile by an earlier call is shown rather than created twice.
    /// </summary>
    private void CreateUI(UIType uiType, OpenUIMsgType msg, object param,
        Action enterAction)
    {
        ResourceMgr.Instance.Load<UnityEngine.Object>(UIPath + uiType.ToString(), o =>
        {
            if (UIDic.ContainsKey(uiType))
            {
                OpenUIBase(uiType, msg, param, enterAction);
                return;
            }
            GameObject uiGO = Instantiate(o) as GameObject;
            // A UILevel of 1 goes under UiLevelTransforms[0], level 2 under [1] and level 3 under
            // [2].
            uiGO.transform.parent = UiLevelTransforms[UiDatas[(int)uiType].UILevel - 1];
            uiGO.transform.localPosition = Vector3.zero;
            uiGO.transform.localScale = Vector3.one;
            // Zero offsets make the view's edges sit on its anchors.
            uiGO.transform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            uiGO.transform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            UIDic.Add(uiType, uiGO.GetComponent<BaseView>());
            UIDic[uiType].GetComponent<RectTransform>().SetAsLastSibling(); //显示在最上方
            UIDic[uiType].ShowUI(msg, param, enterAction);
        });
    }

    private void ShowToast(object obj)
    {
        if (obj is string str) ShowToast(str);
    }

    /// <summary>
    /// These track the running toast coroutine and fade, so that a newer toast can cancel them.
    /// </summary>
    Coroutine _ToastCoroutine = null;
    private Tween ToastTween;

    public void ShowToast(string str, float time = 2f)
    {
        // A new toast stops the pending one and kills a running fade-out. Kill fires onKill, which
        // hides and resets the toast. StartCoroutine then runs the new coroutine up to its first
        // yield at once, so the toast is shown again.
        if (_ToastCoroutine != null)
            StopCoroutine(_ToastCoroutine);
        if (ToastTween != null && ToastTween.IsPlaying())
        {
            ToastTween.Kill();
        }

        _ToastCoroutine = StartCoroutine(ShowToastIE(str, time));
    }

    IEnumerator ShowToastIE(string str, float time)
    {
        // Fades in over 0.1 seconds while moving up to local y 580.
        ToastImage.DOFade(1, 0.1f);
        //移动到界面上方
        ToastImage.transform.DOLocalMoveY(580, 0.1f);
        ToastImage.gameObject.SetActive(true);
        TextToast.text = str;
        yield return new WaitForSeconds(time);
        ToastTween = ToastImage.DOFade(0, 0.5f);
        // DOTween kills a tween when it completes by default. So onKill hides and repositions the
        // toast both at the end of the fade and when a new toast interrupts it.
        ToastTween.onKill = () =>
        {
            ToastImage.gameObject.SetActive(false);
            ToastImage.transform.localPosition = new Vector3(0, 0, 400);
        };
    }
}
