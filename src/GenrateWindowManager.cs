/*
 * Builds a level as a vertical stack of numbered layers and answers the prop and progress calls
 * made while the player climbs it. Init(level) loads the level and question tables, and for each
 * question GenerateQuestion stacks a platform layer, a question layer of picture windows and four
 * to six step layers, raising curHeight each time; CreateEndPlatform then caps the stack. Each
 * layer is stored in layerDatasDic under its number, and the player's curLayer (set through
 * SetCurLayer) makes curLayer+1 the layer most props act on. Reset must run before Init builds
 * again, as NextLevel and ResetCurLevel do; stars and the end-of-level callback are reset there,
 * and Init sets the rain.
 */
using PriroNex;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single scene instance published through Instance in Awake; LayerData and Platform reach the
/// manager that way.
/// </summary>
public class GenrateWindowManager : MonoBehaviour
{
    /// <summary>
    /// Scene templates for special windows, indexed by the integer value of WindowType in
    /// CreateRandomWindow; Awake hides them, so only explicitly activated clones show.
    /// </summary>
    [SerializeField]
    List<GameObject> WindowsPrefabs = new List<GameObject>();
    /// <summary>
    /// Templates for plain windows; CreateNormalWindows clones one of them at random.
    /// </summary>
    [SerializeField]  
    List<GameObject> NormalWindows= new List<GameObject>();
    /// <summary>
    /// Local position of column 0 of every window row; its y also feeds the curHeight step in
    /// GenerateQuestion.
    /// </summary>
    [SerializeField]
    Vector3 InitPos = new Vector3(-3.15f, -3.3f, 0f);
    [Header("问题窗户 到正常窗户之间的间隔")]
    [SerializeField]
    float Questioin2NormalInterval = 6.9f;
    [Header("正常窗户之间的间隔")]
    [SerializeField]
    float NoamalWindowInterval = 4f;
    [SerializeField]
    float WindowsInterval = 2.15f;
    [SerializeField]
    GameObject PlateformPrefab;
    [SerializeField]
    GameObject SpritePrefab;
    /// <summary>
    /// Set by UseProp before any check, so the Tips toasts here and in LayerData read the prop
    /// being used.
    /// </summary>
    public PropsDate CurPropsDate;
    [SerializeField]
    private RainEffect RainEffect;
    /// <summary>
    /// True while the rain shows; CanUseProps then blocks every prop but the magic wand.
    /// </summary>
    public bool BEffect => RainEffect.BEffect;
    /// <summary>
    /// Actions run by EndLevel when the end platform is reached; Reset sets it to null, so anything
    /// added lives only until the level is rebuilt.
    /// </summary>
    private Action EndLevelAction;
    public bool UseProp(PropsDate propsDate)
    {
        CurPropsDate = propsDate;
        // A blocked prop returns false before its switch case runs.
        if (!CanUseProps(propsDate.Id))
        {
            return false;
        }
        //1魔法橡皮擦  2一阶彩虹梯 3魔法棒 4高跳长颈鹿 5魔法卷尺 6重新出题 7显示答案
        switch (propsDate.Id)
        {
            case 1:
                return DeleteWrongAnswer();
            case 2:
                // Props 2, 4 and 5 are handed to the character controller with the player's
                // current layer.
                return mCharacterConteController2D.UseRainbowProps(curLayer);
            case 3:
                return UseMagicWand();
            case 4:
                return mCharacterConteController2D.UseGiraffeProps(curLayer);
            case 5:
                return mCharacterConteController2D.UseAngleProps(curLayer);
            case 6:
                return RefreshQuestion();
            case 7:
                return ShowRightAnswer();
            // Unknown ids count as used and return true.
            default:
                return true;
        }
    }
    int findCountMax = 10;
    public void EndLevel()
    {
        // Null-conditional, so a level with no queued action ends without error; Platform.JumpHere
        // calls this on the end platform.
        EndLevelAction?.Invoke();
    }
    public List<Vector3> UseRainbowProps(int layer)
    {
        // Collects up to three targets, one from each of the three layers above layer. Each
        // target's x becomes the excluded x for the next pick, so on window rows consecutive
        // targets never share a column (within 0.1). Example: player on layer 5 gives targets from
        // layers 6, 7 and 8. Missing layers are logged and skipped, so fewer than three may come
        // back.
        List<Vector3> targets = new List<Vector3>();
        float xPos = mCharacterConteController2D.transform.position.x;
        for (int i = 0; i < 3; i++)
        {
            if (layerDatasDic.ContainsKey(layer + i + 1))
            {
                Vector3 v = layerDatasDic[layer + i + 1].GetRandomTargetPos(xPos);
                xPos = v.x;
                targets.Add(v);
            }
            else
            {
                Debug.LogError("错我的层级：" + layer);
            }
        }
        return targets;
    }
    public Vector3 UseAngleProps(int layer)
    {
        // Scans from six layers above down to one above and returns a target in the highest layer
        // that exists; -999 keeps GetRandomTargetPos's x exclusion from ruling out any window.
        // Near the top, e.g. layer 20 of 22, layer 22 is used. Vector3.zero when none exists.
        for (int i = 6; i > 0; i--)
        {
            if (layerDatasDic.ContainsKey(layer + i))
            {
                return layerDatasDic[layer + i].GetRandomTargetPos(-999);
            }
        }
        return Vector3.zero;
    }
    public Vector3 UseGiraffeProps()
    {
        // EndPlatform is assigned by CreateEndPlatform during Init.
        return EndPlatform.position;
    }
    public bool DeleteWrongAnswer()
    {
        // Only question layers set answerWindow, so this works only when the layer above the
        // player is a question row; otherwise Tips[1] is shown and false is returned.
        if (layerDatasDic.ContainsKey(curLayer + 1) && layerDatasDic[curLayer + 1].IsAnswerWindow)
        {
            return layerDatasDic[curLayer + 1].DeleteWrongAnswerWindow();
        }
        else
        {
            UIMgr.Instance.ShowToast(CurPropsDate.Tips[1], 2);
            return false;
        }
    }
    bool CanUseProps(int propsID)
    {
        // Prop 3 is the magic wand, which is what clears the rain, so it bypasses the rain check.
        if (propsID == 3)
        {
            return true;
        }
        if (BEffect)
        {
            UIMgr.Instance.ShowToast("请先使用魔法棒清除障碍", 2);
            return false;
        }
        return true;
    }
    public bool RefreshQuestion()
    {
        // Same condition as DeleteWrongAnswer; on success the question row is rebuilt with new
        // random items.
        if (layerDatasDic.ContainsKey(curLayer + 1) && layerDatasDic[curLayer + 1].IsAnswerWindow)
        {
            ResetQuestionLayer(layerDatasDic[curLayer + 1]);
            return true;
        }
        else
        {
            UIMgr.Instance.ShowToast(CurPropsDate.Tips[0], 2);
            return false;
        }
    }
    public bool ShowRightAnswer()
    {
        if (layerDatasDic.ContainsKey(curLayer + 1) && layerDatasDic[curLayer + 1].IsAnswerWindow)
        {
            return layerDatasDic[curLayer + 1].ShowRightAnswer();
        }
        else
        {
            UIMgr.Instance.ShowToast(CurPropsDate.Tips[1], 2);
            return false;
        }
    }
    public bool UseMagicWand()
    {
        // Needs a level with a nonzero Effect and rain currently showing; otherwise Tips[0] is
        // shown.
        if (curLevelData.Effect != 0 && BEffect)
        {
            SetRain(false);
            ResourceMgr.Instance.Load<GameObject>("Prefabs/Effect/MagicWoundEffect",(obj)=> 
            {
                GameObject effect = Instantiate(obj);
                effect.transform.position = Vector3.zero;
                Destroy(effect,2);
            });
            // The wand use is recorded per level so rebuilding the same level (ResetCurLevel then
            // Init) keeps the rain off; the record is removed when the level ends through
            // EndLevelAction.
            PlayerData.Instance.SetUseMagicWand(CurLevel);
            EndLevelAction += () =>
            {
                PlayerData.Instance.DeleteUseMagicWand(CurLevel);
            };
            return true;
        }
        UIMgr.Instance.ShowToast(CurPropsDate.Tips[0], 2);
        return false;
    }
    private void Awake()
    {
        Instance=this;
        // The player's scene position is captured once as the start point Reset restores.
        PlayerInitPos = mCharacterConteController2D.transform.position;
        // Templates are hidden here; every clone is activated explicitly after it is placed.
        PlateformPrefab.SetActive(false);
        for (int i = 0; i < NormalWindows.Count; i++)
        {
            NormalWindows[i].SetActive(false);
        }
        for (int i = 0; i < WindowsPrefabs.Count; i++)
        {
            WindowsPrefabs[i].SetActive(false);
        }
        // Without loaded tables, level 1 is built at once; otherwise no level is built in Awake.
        if (!ExcelDataManager.Instance.BInit)
        {
            Init(1);
        }
    }
    public int CurStars => curStars;
    public void SetCurLayer(int layer)
    {
        curLayer = layer;
    }
    public void SubtractStar()
    {
        // Stars are taken only on levels whose AwardGold is 0, and never below 0.
        if (curLevelData.AwardGold != 0)
        {
            return;
        }
        if (curStars > 0)
            curStars--;
    }
    public void Init()
    {
        if (!ExcelDataManager.Instance.BInit)
        {
            Init(1);
            return;
        }
        Init(CurLevel);
    }
    public int GetQuestionAudioID()
    {
        // While the player stands on a platform the layer above is the question row; 9999 is
        // returned when that layer is missing or has no question data.
        if (layerDatasDic.ContainsKey(curLayer + 1))
        {
            LayerData layerData = layerDatasDic[curLayer + 1];
            if (layerData.CurQuestionsData != null)
            {
                return layerData.CurQuestionsData.AudioID;
            }
        }
        return 9999;
    }
    public void Init(int level)
    {
        AudioManager.Instance.PlayAudio(267);
        CurLevel = level;
        // Tables are copied from ExcelDataManager only in a non-editor player that is running with
        // tables loaded; otherwise the serialized fields already held are used.
        if (!Application.isEditor && ExcelDataManager.Instance.BInit && Application.isPlaying)
        {
            mLevelDataSerialize = ExcelDataManager.Instance.mLevelDataSerialize;
            mQuestionsDataSerialize = ExcelDataManager.Instance.mQuestionsDataSerialize;
            _mItemsDataSerialize = ExcelDataManager.Instance.mItemsDataSerialize;
            _mResourcePathSerialize = ExcelDataManager.Instance.mResourcePathSerialize;
        }
        // A locked or missing level sends the player back to the main scene without building
        // anything.
        if (IsLockLevel(CurLevel))
        {
            CutTo.instance.BackMainScene();
            return;
        }
        curLevelData = mLevelDataSerialize.GetLevelDataData(CurLevel);
        curQuestionData = new List<QuestionsData>();
        for (int i = 0; i < curLevelData.QuestionID.Count; i++)
        {
            curQuestionData.Add(mQuestionsDataSerialize.GetQuestionsDataData(curLevelData.QuestionID[i]));
        }
        // Each question builds QuestionNum stacks in list order from the bottom up; e.g. 2
        // questions with QuestionNum 3 give 6 question platforms.
        for (var i = 0; i < curQuestionData.Count; i++)
        {
            var questionsData = curQuestionData[i];
            for (int j = 0; j < curLevelData.QuestionNum; j++)
            {
                GenerateQuestion(questionsData);
            }
        }
        // Built after the loop so it sits at the final curHeight and takes the highest layer
        // number.
        CreateEndPlatform();
        // Rain shows only for Effect 1. If the wand was already used on this level, rain stays off
        // and the record's removal is queued for level end, as UseMagicWand does.
        bool showRain = curLevelData.Effect == 1;
        if (showRain)
        {
            showRain = !PlayerData.Instance.GetUseMagicWand(CurLevel);
            if (!showRain)
            {
                EndLevelAction += () =>
                {
                    PlayerData.Instance.DeleteUseMagicWand(CurLevel);
                };
            }
        }
        SetRain(showRain);
    }

    public void NextLevel()
    {
        // Reset comes first: AddLayer uses Dictionary.Add, which throws on an existing key, and
        // layer numbering must restart at 1.
        Reset();
        // Init() builds this new level when tables are loaded, and level 1 otherwise.
        CurLevel++;
        EventManager.Broadcast(EventType.UpdateLevelText, CurLevel);
        Init();
    }
    public void ResetCurLevel()
    {
        Reset();
        Init();
    }
    public static bool IsLockLevel(int level)
    {
        // Returns true when the level is locked. A level with no row or no question ids counts as
        // locked with a toast. In a section with BLock set, the level is locked when
        // GetBLockID(LockID) is true; LockID 1 opens the product UI instead of a toast. Otherwise
        // false.
        LevelData levelData = ExcelDataManager.Instance.mLevelDataSerialize.GetLevelDataData(level);
        if (levelData == null)
        {
            UIMgr.Instance.ShowToast("当前关卡尚未开放，后续更精彩，敬请期待！", 2f);
            return true;
        }
        if (levelData.QuestionID.Count == 0)
        {
            UIMgr.Instance.ShowToast("当前关卡尚未开放，后续更精彩，敬请期待！", 2f);
            return true;
        }
        SectionData sectionData = ExcelDataManager.Instance.mSectionDataSerialize.GetSectionDataData(levelData.ChapterID);
        if (sectionData != null && sectionData.BLock)
        {
            int lockID = sectionData.LockID;
            bool bLockID = PlayerData.Instance.GetBLockID(lockID);
            if (bLockID)
            {
                if (lockID == 1)
                {
                    UIMgr.Instance.ShowProduct();
                    return bLockID;
                }
                UIMgr.Instance.ShowToast("敬请期待", 2);
            }
            return bLockID;
        }
        return false;
    }

    

    public Vector3 JumpTwoLayer()
    {
        // Target two layers above the player, or Vector3.zero when that layer does not exist.
        if (layerDatasDic.ContainsKey(curLayer + 2))
        {
            return layerDatasDic[curLayer + 2].GetRandomTargetPos(-999);
        }
        return Vector3.zero;
    }
    void Reset()
    {
        // Restores the player and counters to the same values the fields start with.
        mCharacterConteController2D.transform.position = PlayerInitPos;
        mCharacterConteController2D.SetLayer(1);
        curHeight = -7.5f;
        curGenrateLayer = 1;
        curStars = 3;
        EndLevelAction = null;
        // Destroying each platform also removes its window rows, which are its children.
        for (var i = 0; i < ListQuestion.Count; i++)
        {
            Destroy(ListQuestion[i]);
        }
        layerDatasDic.Clear();
        ListQuestion.Clear();
    }
    [SerializeField]
    private CharacterController2D mCharacterConteController2D;
    Vector3 PlayerInitPos;
    public int CurLevel = 1;
    PriroNex.LevelData curLevelData;
    List<PriroNex.QuestionsData> curQuestionData;
    float curHeight = -7.5f;
    int curGenrateLayer = 1;
    int LayersGenerateMinCount = 3;
    int LayersGenerateMaxCount = 6;
    PriroNex.ResourcePathSerialize _mResourcePathSerialize;
    PriroNex.ItemsDataSerialize _mItemsDataSerialize;
    PriroNex.QuestionsDataSerialize mQuestionsDataSerialize;
    PriroNex.LevelDataSerialize mLevelDataSerialize;
    Transform EndPlatform;
    int curLayer;
    private List<GameObject> ListQuestion = new List<GameObject>();
    private Dictionary<int, LayerData> layerDatasDic = new Dictionary<int, LayerData>();
    int curStars = 3;

    public static GenrateWindowManager Instance;
    public void SetRain(bool flag)
    {
        RainEffect.SetAlpha(flag);
    }

    private void AddLayer(LayerData data)
    {
        // The key is curGenrateLayer, which then increments, so layers are numbered 1, 2, 3… in
        // creation order.
        layerDatasDic.Add(curGenrateLayer, data);
        curGenrateLayer++;
    }
    private void SetLayer(LayerData data)
    {
        // Replaces the entry keyed by the layer's own number.
        layerDatasDic[data.curLayer] = data;
    }
    public void SetWrongAnswer(int layer)
    {
        // The dictionary indexer throws when layer is not present. Only the first wrong answer on
        // each layer costs a star.
        LayerData layerData = layerDatasDic[layer];
        if (layerData.IsFirst)
        {
            layerData.IsFirst = false;
            SubtractStar();
        }
    }
    /// <summary>
    /// 生成最后平台 最后一层
    /// </summary>
    public void CreateEndPlatform()
    {
        // Parented to the manager and placed at the current stack height.
        GameObject platefom = Instantiate(PlateformPrefab, transform);
        platefom.transform.localPosition = Vector3.up * curHeight;
        platefom.SetActive(true);
        // The true flag marks it as the end, so landing on it finishes the level.
        platefom.GetComponentInChildren<Platform>().Init(curGenrateLayer, true);
        LayerData layerData = new LayerData();
        layerData.mPlatform = platefom.GetComponentInChildren<Platform>();
        layerData.curLayer = curGenrateLayer;
        AddLayer(layerData);
        // On question platforms this child holds the question text; the end platform has no
        // question.
        platefom.transform.Find("yuyindi").gameObject.SetActive(false);
        ListQuestion.Add(platefom);
        EndPlatform = platefom.transform;
    }
    /// <summary>
    /// 生成踏板
    /// </summary>
    /// <param name="Normalwindows"></param>
    /// <returns></returns>
    int CreateSteps(GameObject Normalwindows)
    {
        // Range(4, 7) yields 4, 5 or 6 rows, and each row becomes its own layer.
        int groupCount = UnityEngine.Random.Range(4, 7);
        for (int i = 0; i < groupCount; i++)
        {
            CreateStepNormalWindows(Normalwindows, i);
        }
        return groupCount;
    }
    void CreateStepNormalWindows(GameObject Normalwindows, int i)
    {
        // Range(2, 5) yields 2, 3 or 4. With 4, a full row of plain windows; with 3, three plain
        // windows shifted right by 1 unit; with 2, two of the four columns stay empty and the
        // other two come from CreateRandomWindow, which can produce special windows.
        int random = UnityEngine.Random.Range(2, 5);
        LayerData layerData = new LayerData();
        layerData.curLayer = curGenrateLayer;
        switch (random)
        {
            case 4:
                for (int j = 0; j < random; j++)
                {
                    GameObject go = CreateNormalWindows(Normalwindows.transform);
                    // Row i sits at InitPos.y + i * 4 + 6.9 above the platform; e.g. i = 2 gives
                    // -3.3 + 8 + 6.9 = 11.6.
                    go.transform.localPosition = InitPos + Vector3.up * (i * NoamalWindowInterval + Questioin2NormalInterval) + Vector3.right * (WindowsInterval * j);
                    go.SetActive(true);
                    WindowItem windowItem = go.AddComponent<WindowItem>();
                    windowItem.Init(curGenrateLayer, WindowType.Normal, WindowQuestionType.None);
                    layerData.windows.Add(windowItem);
                }
                break;
            case 3:
                for (int j = 0; j < 3; j++)
                {
                    GameObject go = CreateNormalWindows(Normalwindows.transform);
                    go.transform.localPosition = InitPos + Vector3.up * (i * NoamalWindowInterval + Questioin2NormalInterval) + Vector3.right * (WindowsInterval * j + 1f);
                    go.SetActive(true);
                    WindowItem windowItem = go.AddComponent<WindowItem>();
                    windowItem.Init(curGenrateLayer, WindowType.Normal, WindowQuestionType.None);
                    layerData.windows.Add(windowItem);
                }
                break;
            case 2:
                // Picks two different empty columns; j2 is redrawn until it differs from j1.
                int j1 = UnityEngine.Random.Range(0, 4);
                int j2 = j1;
                while (j1 == j2)
                {
                    j2 = UnityEngine.Random.Range(0, 4);
                }
                for (int j = 0; j < 4; j++)
                {
                    if (j1 != j && j2 != j)
                    {
                        WindowItem windowItem = CreateRandomWindow(Normalwindows, i, j);
                        layerData.windows.Add(windowItem);
                    }
                }
                break;
            default:
                Debug.LogError("error CreateStepNormalWindows random:" + random);
                break;
        }
        AddLayer(layerData);
    }
    WindowItem CreateRandomWindow(GameObject Normalwindows, int i, int j)
    {
        // Draws 0..9999: up to 100 gives Angle (101 values), 101–600 Rainbow, 601–650 Giraffe, the
        // rest Normal, roughly 1%, 5%, 0.5% and 93.5%.
        int random = UnityEngine.Random.Range(0, 10000);
        WindowType type = WindowType.Normal;
        int rianBownNum = 500;
        int AngleNum = 100;
        int giraffeNum = 50;
        if (random <= AngleNum)
        {
            type = WindowType.Angle;
        }
        else if (AngleNum < random && random <= rianBownNum + AngleNum)
        {
            type = WindowType.Rianbow;
        }
        else if (rianBownNum + AngleNum < random && random <= rianBownNum + AngleNum + giraffeNum)
        {
            type = WindowType.Giraffe;
        }
        else
        {
            type = WindowType.Normal;
        }
        GameObject go = null;
        if (type == WindowType.Normal)
        {
            go = CreateNormalWindows(Normalwindows.transform);
        }
        else
        {
            // The WindowsPrefabs order must match the integer values of WindowType.
            go = Instantiate(WindowsPrefabs[(int)type], Normalwindows.transform);
        }
        go.transform.localPosition = InitPos + Vector3.up * (i * NoamalWindowInterval + Questioin2NormalInterval) + Vector3.right * (WindowsInterval * j);
        go.SetActive(true);
        WindowItem windowItem = go.AddComponent<WindowItem>();
        windowItem.Init(curGenrateLayer, type, WindowQuestionType.None);
        return windowItem;
    }
    /// <summary>
    /// 生成一个普通窗户
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    GameObject CreateNormalWindows(Transform parent)
    {
        int random = UnityEngine.Random.Range(0, NormalWindows.Count);
        return Instantiate(NormalWindows[random], parent);
    }
    void CreateQuestionWindows(GameObject questionwindows, QuestionsData questionsData, LayerData layerData)
    {
        // The question text goes to yuyindi/Des on the platform, which is the parent of
        // questionwindows.
        questionwindows.transform.parent.Find("yuyindi/Des").GetComponent<TextMesh>().text = questionsData.Des;
        // Column 0–3 that will hold the right answer.
        int random = UnityEngine.Random.Range(0, 4);
        List<ItemsData> ItemsDatas = GetRandomItemsData(questionsData, random);
        for (int j = 0; j < ItemsDatas.Count; j++)
        {
            GameObject go = CreateNormalWindows(questionwindows.transform);
            // A question row is a single row at InitPos, columns 2.15 apart.
            go.transform.localPosition = InitPos + Vector3.right * (WindowsInterval * j);
            go.SetActive(true);
            GameObject sprite = Instantiate(SpritePrefab);
            // The picture sits 1 unit above its window and is then parented to it.
            sprite.transform.position = go.transform.position + Vector3.up * 1;
            sprite.transform.SetParent(go.transform);
            int resourceID = ItemsDatas[j].ResouceID;
            // With resource id 0 the id is logged, and the window stays a plain clone with no
            // WindowItem, left out of the layer's list.
            if (resourceID == 0)
            {
                Debug.LogError("错误的 ResouceID  itemdata.id=" + ItemsDatas[j].Id);
                continue;
            }
            // The sprite is loaded only when the tables are loaded, and is assigned in the load
            // callback.
            if (ExcelDataManager.Instance.BInit)
            {
                ResourceMgr.Instance.LoadSprite(resourceID, sp =>
                {
                    sprite.GetComponent<SpriteRenderer>().sprite = sp;
                });
            }
            sprite.SetActive(true);
            WindowItem windowItem = go.AddComponent<WindowItem>();
            WindowQuestionType windowQuestionType = WindowQuestionType.None;
            // When recoloring applies, the answer column gets the question's exact color and the
            // others a random color of the same color type.
            if (j == random)
            {
                if (questionsData.BModifyColor && ItemsDatas[j].CanChangeColor)
                {
                    sprite.GetComponent<SpriteRenderer>().color = Util.GetColorByColorType(questionsData.ColorType);
                }
                windowQuestionType = WindowQuestionType.Answer;
                // Setting answerWindow is what marks this layer as a question layer for the props.
                layerData.answerWindow = go;
            }
            else
            {
                windowQuestionType = WindowQuestionType.WrongAnswer;
                if (questionsData.BModifyColor && ItemsDatas[j].CanChangeColor)
                {
                    sprite.GetComponent<SpriteRenderer>().color = Util.GetRandomColorByColorType(questionsData.ColorType);
                }
            }
            // Uses layerData.curLayer rather than curGenrateLayer, so rebuilding through
            // ResetQuestionLayer keeps the windows on their original layer.
            windowItem.Init(layerData.curLayer, WindowType.Normal, windowQuestionType);
            layerData.windows.Add(windowItem);
        }
    }
    #region  从这里开始自动生成
    /// <summary>
    /// Creates the platform as layer N, the question row as N+1 and the step rows as N+2 upward;
    /// e.g. N = 1 with 5 steps fills layers 1–7 and the next question starts at 8.
    /// </summary>
    public void GenerateQuestion(QuestionsData questionsData)
    {
        GameObject questionPlatform = Instantiate(PlateformPrefab, transform);
        questionPlatform.transform.localPosition = Vector3.up * curHeight;
        questionPlatform.SetActive(true);
        questionPlatform.GetComponentInChildren<Platform>().Init(curGenrateLayer, false);
        LayerData layerData = new LayerData();
        layerData.curLayer = curGenrateLayer;
        layerData.mPlatform = questionPlatform.GetComponentInChildren<Platform>();
        AddLayer(layerData);
        GameObject questionwindows = new GameObject("questionwindows");
        questionwindows.transform.SetParent(questionPlatform.transform);
        questionwindows.transform.localPosition = Vector3.zero;
        CreateQuestionLayer(questionsData, questionwindows);
        GameObject Normalwindows = new GameObject("Normalwindows");
        Normalwindows.transform.SetParent(questionPlatform.transform);
        Normalwindows.transform.localPosition = Vector3.zero;
        int stepCount = CreateSteps(Normalwindows);

        // The stack rises by -3.3 + stepCount * 4 + 6.9; with 4 steps that is 19.6.
        curHeight += InitPos.y + stepCount * NoamalWindowInterval + Questioin2NormalInterval;

        // Only the platform is tracked; its window rows are children and go with it.
        ListQuestion.Add(questionPlatform);
    }

    private void CreateQuestionLayer(QuestionsData questionsData, GameObject questionwindows)
    {
        LayerData layerData = new LayerData();
        // Equals the key AddLayer will give it, since curGenrateLayer has not moved yet.
        layerData.curLayer = curGenrateLayer;
        layerData.CurQuestionsData = questionsData;
        CreateQuestionWindows(questionwindows, questionsData, layerData);
        AddLayer(layerData);
    }
    private void ResetQuestionLayer(LayerData layerData)
    {
        // The container is the old answer window's parent and is kept; RefreshQuestion destroys
        // the old windows, then new ones with a new answer column are built into it. IsFirst is
        // left as it was.
        GameObject go = layerData.answerWindow.transform.parent.gameObject;
        layerData.RefreshQuestion();
        CreateQuestionWindows(go, layerData.CurQuestionsData, layerData);
    }
    #endregion
    /// <summary>
    /// 根据问题和 问题索引 获取答案的数据 即ItemsData
    /// </summary>
    /// <param name="questionsData"></param>
    /// <param name="random"></param>
    /// <returns></returns>
    private List<ItemsData> GetRandomItemsData(QuestionsData questionsData, int random)
    {
        List<ItemsData> itemsDatas = new List<ItemsData>();
        // An empty answer list gives an empty list, so the question row gets no windows.
        if (questionsData.AnswerList.Count == 0)
        {
            Debug.LogError("questionsData.AnswerList.Count==0");
            return itemsDatas;
        }
        // The right answer is drawn at random from AnswerList.
        ItemsData answerData = _mItemsDataSerialize.GetItemsDataData(questionsData.AnswerList[UnityEngine.Random.Range(0, questionsData.AnswerList.Count)]);
        // Four slots: slot random holds the answer, and each other slot redraws until the item is
        // not an answer, matches Pattern when Pattern is nonzero, and is not already listed. E.g.
        // random = 2 gives [wrong, wrong, answer, wrong].
        for (int i = 0; i < 4; i++)
        {
            ItemsData data = null;
            if (random == i)
            {
                data = answerData;
            }
            else
            {
                while (data == null)
                {
                    data = _mItemsDataSerialize.mItemsDatas[UnityEngine.Random.Range(0, _mItemsDataSerialize.mItemsDatas.Count)];
                    if (questionsData.AnswerList.Contains(data.Id))
                    {
                        data = null;
                    }
                    if (questionsData.Pattern != 0 && data != null && questionsData.Pattern != data.Pattern)
                    {
                        data = null;
                    }
                    if (data != null && itemsDatas.Contains(data))
                    {
                        data = null;
                    }
                }
            }
            itemsDatas.Add(data);
        }
        return itemsDatas;
    }
}
