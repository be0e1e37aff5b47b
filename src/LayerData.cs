/*
 * Holds one generated layer of a level, which is a platform, a question row or a step row, told
 * apart by which of mPlatform and answerWindow is set. GenrateWindowManager fills it while
 * building and reads it to pick jump targets and to run the answer props.
 */
using DG.Tweening;
using PriroNex;
using System.Collections.Generic;
using UnityEngine;

public class LayerData
{
    public List<WindowItem> windows = new List<WindowItem>();
    public int curLayer;
    public bool IsFirst = true;
    public GameObject answerWindow;

    public QuestionsData CurQuestionsData;
    public bool IsPlatform
    {
        get
        {
            return mPlatform != null;
        }
    }
    public bool IsAnswerWindow
    {
        get
        {
            return answerWindow != null;
        }
    }
    public Platform mPlatform;
    public Vector3 GetRandomTargetPos(float xPos)
    {
        // The platform wins, then the answer window; otherwise a random window whose x differs
        // from xPos by at least 0.1 is picked, and xPos -999 lets any window be chosen.
        if (mPlatform == null)
        {
            if (answerWindow == null)
            {
                Transform t = null;
                while (t == null)
                {
                    int random = UnityEngine.Random.Range(0, windows.Count);
                    t = windows[random].transform;
                    if (Mathf.Abs(t.position.x - xPos) < 0.1f)
                    {
                        t = null;
                    }
                }
                return t.position;
            }
            else
            {
                return answerWindow.transform.position;
            }
        }
        else
        {
            return mPlatform.transform.position;
        }
    }
    Tween showRightAnswerTween;
    public bool ShowRightAnswer()
    {
        // The loops never end, so the tween keeps playing and the answer can be shown once per
        // layer; later calls show a toast and return false.
        if (showRightAnswerTween != null && showRightAnswerTween.IsPlaying())
        {
            UIMgr.Instance.ShowToast(GenrateWindowManager.Instance.CurPropsDate.Tips[0],2);
            return false;
        }
        ResourceMgr.Instance.Load<GameObject>("Prefabs/Effect/Image_zhuan1", (go) =>
        {
            GameObject effect = GameObject.Instantiate(go, answerWindow.transform);
            effect.transform.localPosition = new Vector3(0, 0.9f, 0);
            effect.transform.localScale = Vector3.one * 0.5f;
            effect.transform.DORotate(new Vector3(0, 0, -180), 2).SetLoops(-1).SetEase(Ease.Linear);
        });
        // Pulses the window's picture between its current scale and 1.4, once per second each way.
        showRightAnswerTween = answerWindow.transform.Find("SpritePrefab(Clone)").DOScale(1.4f, 1);
        showRightAnswerTween.SetLoops(-1,LoopType.Yoyo);
        return true;
    }
    public bool RefreshQuestion()
    {
        for (int i = 0; i < windows.Count; i++)
        {
            // Destroys the windows and clears the list so CreateQuestionWindows can add fresh
            // ones.
            GameObject.Destroy(windows[i].gameObject);
        }
        windows.Clear();
        return true;
    }
    /// <summary>
    /// Fails when no wrong window is still shown. Otherwise it hides one random wrong window that
    /// is still shown.
    /// </summary>
    public bool DeleteWrongAnswerWindow()
    {
        WindowItem wrongWindow = null;
        bool hasWrongWindow = false;
        for(int i=0;i<windows.Count;i++)
        {
            if (windows[i].BShow && windows[i].gameObject != answerWindow)
            {
                hasWrongWindow = true;
                break;
            }
        }
        if (hasWrongWindow == false)
        {
            Debug.LogError("去除3个答案后：每题最多可去除3个错误答案");
            UIMgr.Instance.ShowToast(GenrateWindowManager.Instance.CurPropsDate.Tips[0],2);
            return false;
        }
        // The check above ensures at least one candidate, so this random search ends.
        while (wrongWindow == null)
        {
            int random = UnityEngine.Random.Range(0, windows.Count);
            if (windows[random].gameObject != answerWindow && windows[random].BShow)
            {
                wrongWindow = windows[random];
                wrongWindow.SetNotShow();
            }
        }
        return true;
    }
}
