/*
 * Provides a lazily created singleton that loads twelve serialized data tables through ResourceMgr
 * by fixed path and holds them for other managers. Init starts every load at once, and each
 * callback stores its table and calls InitComplete. The call that finds every checked table
 * present sets BInit and initializes AudioManager and UIMgr, so readers of these fields should
 * wait for BInit.
 */
using PriroNex;
using UnityEngine;

public class ExcelDataManager
{
    static ExcelDataManager instance;
    public static ExcelDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ExcelDataManager();
            }
            return instance;
        }
    }
  

    public AudioDataSerialize mAudioDataSerialize;

    public ResourcePathSerialize mResourcePathSerialize;
    
    public UIDataSerialize mUIDataSerialize;
    
    public ConstNumberSerialize mConstNumberSerialize;
    
    public PropsDateSerialize mPropsDateSerialize;
    
    public SignInDateSerialize mSignInDateSerialize;
    
    public SectionDataSerialize mSectionDataSerialize;
    
    public LevelDataSerialize mLevelDataSerialize;
    
    public QuestionsDataSerialize mQuestionsDataSerialize;
    
    public ItemsDataSerialize mItemsDataSerialize;
    
    public PayDareSerialize mPayDareSerialize;
    
    public DressUpDateSerialize mDressUpDateSerialize;
    /// <summary>
    /// Set true once InitComplete finds every checked table loaded; nothing resets it.
    /// </summary>
    public bool BInit;


    public void Init()
    {
        // These loads use path strings rather than resource IDs, because the ResourcePathSerialize
        // table that ID lookups need is itself still loading. A callback may run at once when the
        // asset is cached, otherwise later and in any order.
        ResourceMgr.Instance.Load("DataObject/UIDataSerialize", (UIDataSerialize serialize) =>
        {
            mUIDataSerialize = serialize;
            InitComplete();
        });
        ResourceMgr.Instance.Load("DataObject/DressUpDateSerialize", (DressUpDateSerialize serialize) =>
        {
            mDressUpDateSerialize = serialize;
            InitComplete();
        });
        ResourceMgr.Instance.Load("DataObject/PropsDateSerialize", (PropsDateSerialize serialize) =>
        {
            mPropsDateSerialize = serialize;
            InitComplete();
        });
        ResourceMgr.Instance.Load("DataObject/SignInDateSerialize", (SignInDateSerialize serialize) =>
        {
            mSignInDateSerialize = serialize;
            InitComplete();
        });
        ResourceMgr.Instance.Load("DataObject/SectionDataSerialize", (SectionDataSerialize serialize) =>
        {
            mSectionDataSerialize = serialize;
            InitComplete();
        });
        ResourceMgr.Instance.Load("DataObject/ResourcePathSerialize", (ResourcePathSerialize serialize) =>
        {
            mResourcePathSerialize = serialize;
            InitComplete();
        });
        ResourceMgr.Instance.Load("DataObject/LevelDataSerialize", (LevelDataSerialize serialize) =>
        {
            mLevelDataSerialize = serialize;
            InitComplete();
        });
        ResourceMgr.Instance.Load("DataObject/ConstNumberSerialize", (ConstNumberSerialize serialize) =>
        {
            mConstNumberSerialize = serialize;
            InitComplete();
        });
        ResourceMgr.Instance.Load("DataObject/QuestionsDataSerialize", (QuestionsDataSerialize serialize) =>
        {
            mQuestionsDataSerialize = serialize;
            InitComplete();
        });
        ResourceMgr.Instance.Load("DataObject/ItemsDataSerialize", (ItemsDataSerialize serialize) =>
        {
            mItemsDataSerialize = serialize;
            InitComplete();
        });
        ResourceMgr.Instance.Load("DataObject/AudioDataSerialize", (AudioDataSerialize serialize) =>
        {
            mAudioDataSerialize = serialize;
            InitComplete();
        });
        ResourceMgr.Instance.Load("DataObject/PayDareSerialize", (PayDareSerialize serialize) =>
        {
            mPayDareSerialize = serialize;
            InitComplete();
        });

    }

    int count;

    /// <summary>
    /// Runs once per loaded table. Because the tables arrive in any order, each call rechecks every
    /// table and returns at the first one still null. For example, a call made while one of the
    /// twelve tables is missing returns at that table.
    /// </summary>
    private void InitComplete()
    {
        if (mUIDataSerialize == null)
            return;
        if (mPropsDateSerialize == null)
            return;
        if (mSignInDateSerialize == null)
            return;
        if (mSectionDataSerialize == null)
            return;
        if (mLevelDataSerialize == null)
            return;
        if (mConstNumberSerialize == null)
            return;
        if (mQuestionsDataSerialize == null)
            return;
        if (mItemsDataSerialize == null)
            return;
        if (mPayDareSerialize == null)
            return;
        if (mAudioDataSerialize == null)
            return;
        if (mDressUpDateSerialize == null)
            return;
        if (mResourcePathSerialize == null)
            return;
        BInit = true;
        // AudioManager.Init reads mAudioDataSerialize, so it has to follow the checks.
        AudioManager.Instance.Init();
        UIMgr.Instance.Init();
    }
}
