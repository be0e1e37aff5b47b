/*
 * Gates entry to the Login scene on two conditions: the "remote" Addressables label finishing its
 * download, and a splash RawImage finishing its display time. Start downloads with a progress bar
 * and retries from scratch on failure. Update hides the splash after Duration seconds, or at once
 * if there is no image. Each side sets its flag and calls InitComplete. Because the two calls come
 * one after the other, only the second sees both flags true, so the scene load starts once. Video
 * content is then fetched in the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DownloadScene : MonoBehaviour
{
    [SerializeField]
    private Slider mSlider;
    [SerializeField]
    private Text mText;
    [SerializeField]
    private RawImage mRawImage;
    [SerializeField]
    private float Duration;

    private bool IsShowImageComplete;
    private bool IsDownLoadComplete;
    private float time;

    IEnumerator Start()
    {
        // Splash timing is measured from here, so a retry after failure also restarts the splash
        // timer if it hasn't ended.
        time = Time.time;
        Debug.Log("game start");

        // autoRelease false keeps the handle valid after completion, so Status can be read below.
        // It is released by hand on both branches.
        AsyncOperationHandle cacheOperation = Addressables.DownloadDependenciesAsync("remote", false);
        var sizeHandle = Addressables.GetDownloadSizeAsync("remote");

        sizeHandle.Completed += (o) =>
        {
            Debug.Log("size:" + o.Result);
            Addressables.Release(o);
        };

        while (!cacheOperation.IsDone)
        {
            mSlider.value = cacheOperation.PercentComplete;
            // P1 formats the fraction as a percent with one decimal, e.g. 0.456 becomes "45.6%".
            mText.text = "正在下载资源：" + mSlider.value.ToString("P1");
            Debug.Log("mText.text:" + mText.text);
            yield return null;
        }
        // Yields a bool, which Unity treats as a one-frame wait.
        yield return cacheOperation.IsDone;

        if (cacheOperation.Status == AsyncOperationStatus.Succeeded)
        {
            Addressables.Release(cacheOperation);
            Debug.Log("game load success");
            mText.text = "下载完成,正在加载场景！";
            // Not awaited: the Login scene can load while videos keep downloading.
            DownloadVideos();
            IsDownLoadComplete = true;
            InitComplete();
        }
        else
        {
            Debug.LogError("load error 加载失败 不能进入场景！！重新进行加载");
            Addressables.Release(cacheOperation);
            // Starts a fresh coroutine that repeats the whole download; the current one ends here.
            StartCoroutine(Start());
        }
    }

    void InitComplete()
    {
        if (IsDownLoadComplete && IsShowImageComplete)
            Addressables.LoadSceneAsync("Assets/Scenes/Login", LoadSceneMode.Single, activateOnLoad: true, priority: 100);
    }
    void DownloadVideos()
    {
        //不压缩（减少加载打开视频的时候闪一下的现象）
        Caching.compressionEnabled = false;
        //预下载资源
        var sizeHandle = Addressables.GetDownloadSizeAsync("Videos");
        sizeHandle.Completed += (o) =>
        {
            Debug.Log(" Videos:size:" + o.Result);
            Addressables.Release(o);
        };

        // Compression stays off until this download completes, and the handle releases itself when
        // it does.
        var videoDownload = Addressables.DownloadDependenciesAsync("Videos", true);
        videoDownload.Completed += (o) =>
        {
            Caching.compressionEnabled = true;
            Debug.Log("Videos comoleted");
        };
    }
    void Update()
    {
        if (IsShowImageComplete) return;


        if (mRawImage == null || mRawImage.texture == null)
        {
            if (mRawImage != null)
                mRawImage.gameObject.SetActive(false);
            IsShowImageComplete = true;
            InitComplete();
            return;
        }


        // Hides the splash once Duration seconds have passed since Start recorded the time.
        if (time + Duration < Time.time)
        {
            mRawImage.gameObject.SetActive(false);
            IsShowImageComplete = true;
            InitComplete();
        }
    }
}
