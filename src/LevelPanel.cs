/*
 * Shows the levels of one chapter. Init clears the previous build, then for each kingdom creates a
 * title from TitlPrefab and a LevelGrid from Grid. CreatGo fills the grid with level items three
 * per row in a snake order, adds connector points between neighbours and sizes the grid to fit.
 * Every grid starts collapsed, titles toggle their own grid, and Init reopens the grid of the
 * current kingdom. The add and reset buttons start hidden but are wired to PlayerData.
 */
using DG.Tweening;
using PriroNex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelPanel : MonoBehaviour
{
    /// <summary>
    /// Horizontal and vertical step between level items in local units; Padding offsets the first
    /// item, and PointHeight lifts vertical connectors.
    /// </summary>
    public Vector2 prefabSpace = new Vector2(144.8f, 244);
    public Vector2 Padding = new Vector2(0, 150);
    public int PrefabSize = 157;
    public int spaceConten2Title = 260;
    public float PointHeight = 14;

    [SerializeField]
    private Text TextTitle;
    public GameObject Prefab;
    public GameObject PointPrefab;
    public GameObject TitlPrefab;
    public GameObject Grid;
    public Button BtnBack;
    public Transform VerticalGrid;
    [SerializeField]
    private Button AddLevelBtn;
    [SerializeField]
    private Button ResetLevelBtn;
    private SectionData mSectionData;
    private List<LevelGrid> ListGO = new List<LevelGrid>();
    private List<GameObject> ListTitle = new List<GameObject>();
    private void Awake()
    {
        Prefab.SetActive(false);
        PointPrefab.SetActive(false);
        TitlPrefab.SetActive(false);
        Grid.SetActive(false);
        BtnBack.onClick.AddListener(OnClickBack);
        AddLevelBtn.onClick.AddListener(OnClickAddLevelBtn);
        ResetLevelBtn.onClick.AddListener(OnClickResetLevelBtn);
        AddLevelBtn.gameObject.SetActive(false);
        ResetLevelBtn.gameObject.SetActive(false);
    }

    public void Init(SectionData data)
    {
        ClearGO();
        gameObject.SetActive(true);
        TextTitle.text = data.Name;
        mSectionData = data;
        for (int i = 0; i < mSectionData.KingCount; i++)
        {
            // The index is copied per pass so each title's closure keeps its own value instead of
            // the shared loop variable.
            int index = i;
            KingData item = mSectionData.KingDatasList[i];
            GameObject title = GameObject.Instantiate(TitlPrefab, VerticalGrid);
            title.SetActive(true);
            ListTitle.Add(title);
            // A sprite is loaded only when both ids are nonzero; otherwise the title keeps the
            // prefab image and an error is logged.
            if (item.LockSpriteID != 0 && item.SpriteID != 0)
            {
                if (item.IsLockKingdom())
                {
                    ResourceMgr.Instance.LoadSprite(item.LockSpriteID, (Sprite sprite) =>
                    {
                        title.GetComponent<Image>().sprite = sprite;
                    });

                }
                else
                {
                    ResourceMgr.Instance.LoadSprite(item.SpriteID, (Sprite sprite) =>
                    {
                        title.GetComponent<Image>().sprite = sprite;
                    });

                }
            }
            else
            {
                Debug.LogError($"错误的ID 请检查是否配置 spriteID； id：{item.Kingdomid}");
            }
            // Listeners go on fresh clones, so repeated Init calls never stack handlers on one
            // title.
            title.GetComponent<Button>().onClick.AddListener(() => { OnClickTitle(index); });
            LevelGrid levelGrid = CreatGo(item);
            ListGO.Add(levelGrid);
        }

        // Reopens one grid that CreatGo collapsed. Example: kingdom 5 maps to index 1, and a
        // current level in another chapter gives 0, the first grid. The list must have more
        // entries than the remainder, or the indexer throws.
        ListGO[ChapterManager.Instance.GetCurKindom(mSectionData.Id) % 4].Show();
    }

    private void ClearGO()
    {
        // Destroy only takes effect at the end of the frame, but the lists are cleared at once, so
        // the rebuild below starts from empty lists.
        if (ListGO.Count != 0)
        {
            for (int i = 0; i < ListGO.Count; i++)
            {
                Destroy(ListGO[i].gameObject);
            }
            ListGO.Clear();
        }
        if (ListTitle.Count != 0)
        {
            for (int i = 0; i < ListTitle.Count; i++)
            {
                Destroy(ListTitle[i]);
            }
            ListTitle.Clear();
        }

    }
    public LevelGrid CreatGo(KingData data)
    {
        GameObject item = GameObject.Instantiate(Grid, VerticalGrid);

        item.SetActive(true);
        // Loops over levelCount, so it must not exceed LevelDatas.Count.
        for (int i = 0; i < data.levelCount; i++)
        {
            GameObject prefabItem = GameObject.Instantiate(Prefab, item.transform);
            prefabItem.GetComponent<LevelItem>().Init(data.LevelDatas[i]);
            prefabItem.SetActive(true);

            int x = i % 3;
            int y = i / 3;
            Debug.Log(string.Format("i:{0};x:{1};y:{2}", i, x, y));
            // Odd rows are mirrored so the path snakes: i=3 gives x=0, y=1, mirrored to x=2,
            // directly under i=2.
            if (y % 2 == 1)
            {
                x = 2 - x;
            }
            // With the defaults, i=4 gives x=1, y=1, mirrored to x=1, placed at (144.8, -94).
            prefabItem.transform.localPosition = new Vector3(x * prefabSpace.x + Padding.x, -y * prefabSpace.y + Padding.y);
            prefabItem.SetActive(true);
            // Each connector links item i to item i-1, so the first item has none.
            if (i != 0)
            {
                GameObject pointObj = GameObject.Instantiate(PointPrefab, item.transform);
                pointObj.SetActive(true);
                if (y % 2 == 1)
                {
                    // In an odd row, x==2 is the row's first item, with the previous item directly
                    // above, so the connector sits half a row up, lifted by PointHeight, and turns
                    // 90 degrees.
                    if (x == 2)
                    {
                        pointObj.transform.localPosition = prefabItem.transform.localPosition + new Vector3(0, prefabSpace.y * 0.5f + PointHeight, 0);
                        pointObj.transform.localEulerAngles = new Vector3(0, 0, 90);
                    }
                    else
                    {
                        // Other odd-row items have the previous item to their right, so the
                        // connector sits half a step right.
                        pointObj.transform.localPosition = prefabItem.transform.localPosition + new Vector3(prefabSpace.x * 0.5f, 0, 0);
                    }
                }
                else
                {
                    // In an even row, x==0 is the first item, under the odd row's last item at
                    // x==0, so the connector goes above; otherwise the previous item is to the
                    // left.
                    if (x == 0)
                    {
                        pointObj.transform.localPosition = prefabItem.transform.localPosition + new Vector3(0, prefabSpace.y * 0.5f + PointHeight, 0);
                        pointObj.transform.localEulerAngles = new Vector3(0, 0, 90);
                    }
                    else
                    {
                        pointObj.transform.localPosition = prefabItem.transform.localPosition - new Vector3(prefabSpace.x * 0.5f, 0, 0);
                    }
                }

            }
        }
        // row ends as the zero-based index of the last row: 6 levels give 6/3=2, reduced to 1; 7
        // levels give 2; 0 levels stay 0.
        int row = data.levelCount / 3;
        if (data.levelCount % 3 == 0 && row > 0)
        {
            row--;
        }
        //有多少行放关卡
        float heightg = row * prefabSpace.y + PrefabSize + spaceConten2Title;
        LevelGrid levelGrid = item.GetComponent<LevelGrid>();
        levelGrid.Init(heightg);
        return levelGrid;
    }

    private void OnClickResetLevelBtn()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        PlayerData.Instance.ResetLevel();
    }

    private void OnClickAddLevelBtn()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        PlayerData.Instance.AddLevel();
    }
    private void OnClickTitle(int id)
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        // Toggles only this kingdom's grid; other grids keep their state.
        ListGO[id].Show();
    }
    private void OnClickBack()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        gameObject.SetActive(false);
    }
}
