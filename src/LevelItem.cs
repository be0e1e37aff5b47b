/*
 * One level button. Init compares the level id with the player's CurLevelID to choose the locked
 * or normal look and to set both labels, and it loads a boss portrait when one is configured. A
 * click plays a sound and refuses locked levels and levels that GenrateWindowManager.IsLockLevel
 * rejects. Otherwise it drops the curtain, waits one second, loads the Game scene through
 * Addressables and opens GameViewUI with this level's id.
 */
using DG.Tweening;
using PriroNex;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Events;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
    [SerializeField]
    private Button _button;
    [SerializeField]
    private GameObject CommonSprite;
    [SerializeField]
    private GameObject LockSprite;
    [SerializeField]
    private Image KingSprite;
    [SerializeField]
    private Text TextLevel;
    [SerializeField]
    private Text TextLevelLock;
    private LevelData mLeveData;
    private bool bLock = false;
    private AsyncOperationHandle mAsync;
    private void Awake()
    {
        _button.onClick.AddListener(OnClick);

    }

    private void OnClick()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        // bLock is set in Init, so a click before Init would read mLeveData as null in the log
        // line.
        if (bLock)
        {
            Debug.LogError("还没有解锁levelID：" + mLeveData.Id);
            return;
        }
        if (GenrateWindowManager.IsLockLevel(mLeveData.Id))
        {
            return;
        }
        Debug.Log("进入游戏");
        CutTo.instance.Curtain();
        StartCoroutine(UpdateLoadScene());
    }
    private IEnumerator UpdateLoadScene()
    {
        // The curtain runs for one second before the scene load starts.
        yield return new WaitForSeconds(1f);
        CutTo.instance.Stop_CutTo();

        // Single mode replaces the open scenes; the arguments activate the scene as soon as it
        // loads and give the load a priority of 100.
        mAsync = Addressables.LoadSceneAsync("Assets/Scenes/Game", LoadSceneMode.Single, true, 100);
        // Polls IsDone once per frame, so the HUD opens on the first frame after loading finishes.
        while (!mAsync.IsDone)
        {
            yield return null;
        }

        AudioManager.Instance.PlayAudio(268);
        // The level id is passed as the param that GameViewUI.ShowUI reads as an int.
        UIMgr.Instance.OpenUI(UIType.GameViewUI, OpenUIMsgType.None, mLeveData.Id);
        Debug.Log("加载完成");
        CutTo.instance.Start_CutTo();
    }

    public void Init(PriroNex.LevelData data)
    {
        mLeveData = data;
        // Example: with CurLevelID 5, levels 1 to 5 are playable and level 6 shows the lock
        // sprite.
        bLock = mLeveData.Id > PlayerData.Instance.CurLevelID;

        CommonSprite.SetActive(!bLock);
        LockSprite.SetActive(bLock);
        TextLevel.text = mLeveData.Id.ToString();
        TextLevelLock.text = mLeveData.Id.ToString();

        // A BossSpriteID of 0 means no portrait; when one is set, a locked level uses
        // BossLockSpriteID instead.
        if (mLeveData.BossSpriteID != 0)
        {
            int spriteid = 0;
            if (bLock)
            {
                spriteid = mLeveData.BossLockSpriteID;
            }
            else
            {
                spriteid = mLeveData.BossSpriteID;
            }
            KingSprite.gameObject.SetActive(true);
            // The sprite arrives in a callback, so the image may keep its old sprite for a moment
            // after Init returns.
            ResourceMgr.Instance.LoadSprite(spriteid, (Sprite sprite) =>
            {
                KingSprite.sprite = sprite;

            });

        }
        else
        {
            KingSprite.gameObject.SetActive(false);
        }
    }

}
