/*
 * Plays a cloud transition and a curtain on legacy Animation components, and drives the trip back
 * to the main scene. BackMainScene starts the cloud-in clip, then a coroutine polls until that
 * clip is nearly finished. The coroutine then opens the main UI, loads the main scene through
 * Addressables and plays the cloud-out and balloon clips. The curtain can be paused and resumed
 * from a saved playback time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

public class CutTo : BaseView
{
    public Animation Show_Animation;
    public Animation End_Animation;
    public Animation QiQiu_Animation;
    public Animation Image_Curtain;
    /// <summary>
    /// Curtain playback time saved by Stop_CutTo and restored by Start_CutTo.
    /// </summary>
    public float timeRecd;
    /// <summary>
    /// Set in Awake, so the last CutTo to wake is the one the static calls reach.
    /// </summary>
    public static CutTo instance;
    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// 转场动画结束
    /// </summary>
   public void End_CutTo_YunCai()
    {
        Debug.Log("转场动画结束");
        End_Animation.Play("Zhuan_Yun02");
        QiQiu_Animation.Play("Zhuan_QQ");
    }
    /// <summary>
    /// 转场动画开始
    /// </summary>
    public void Show_CutTo_YunCai()
    {
        Debug.Log("转场动画开始");
        Show_Animation.Play("Zhuan_Yun01");

    }
    //返回主场景
    public void BackMainScene()
    {
        
        CutTo.instance.Show_CutTo_YunCai();        
        StartCoroutine(UpdateLoadScene());        
    }
    IEnumerator UpdateLoadScene()
    {
        //等待过渡云完成
        while (!CutTo.instance.IsAnimationDone())
        {
            yield return null;
        }

        // Runs only once the cloud covers the screen, so the UI switch and scene swap happen
        // behind it.
        AudioManager.Instance.PlayAudio(269);
        //打开主场景UI
        UIMgr.Instance.OpenUI(UIType.MainUI, OpenUIMsgType.None, null, null);

        //加载主场景
        AsyncOperationHandle<SceneInstance> mAsync = Addressables.LoadSceneAsync("Assets/Scenes/Main", LoadSceneMode.Single, activateOnLoad: true, priority: 100);
        // Single mode unloads the current scene, and the cloud-out clip waits until the new scene
        // is done loading.
        while (!mAsync.IsDone)
        {
            yield return null;
        }

        CutTo.instance.End_CutTo_YunCai();
    }
    //转场结束后播放下一个
    public bool IsAnimationDone()
    {
        // True only while Zhuan_Yun01 is still playing and is past 90% of its length, e.g.
        // normalizedTime 0.95.
        if (Show_Animation.IsPlaying("Zhuan_Yun01")&&
            Show_Animation["Zhuan_Yun01"].normalizedTime>0.9f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 幕布开始
    /// </summary>
    public void Curtain()
    {
        Image_Curtain.Play("Cuetain");
    }
    /// <summary>
    /// 暂停转场
    /// </summary>
    public void Stop_CutTo()
    {
        Debug.Log("暂停过场");
        // Stop rewinds the state, so the time is read first to allow resuming from it.
        timeRecd = Image_Curtain["Cuetain"].time;
        Image_Curtain.Stop();

    }
    /// <summary>
    /// 开始转场
    /// </summary>
    public void Start_CutTo()
    {
        Debug.Log("继续过场");
        Image_Curtain["Cuetain"].time = timeRecd;
        Image_Curtain.Play("Cuetain");
    }
    public override void ShowUI(OpenUIMsgType msg, object param, System.Action enterAction)
    {
        base.ShowUI(msg, param, enterAction);
    }
}
