/*
 * Static helpers used across the game. They map world positions onto the UI canvas, look up
 * colours by type, cache Android Java handles and read constants from the config tables. They also
 * sample a quadratic Bezier path, round vectors, hit-test UI under the pointer, parse
 * '|'-separated lists and ';'-separated vectors, and run DOTween scale animations for opening and
 * closing panels. The two cached Android handles are the only state kept between calls.
 */
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// 工具类
/// </summary>
public static class Util
{
    private static AndroidJavaObject activity;
    private static AndroidJavaClass activityClass;

    /// <summary>
    /// 世界坐标 映射到UI
    /// </summary>
    public static Vector3 WorldPostion2UI(Vector3 pos)
    {
        Vector3 UIPos = pos;
        // The point goes through screen space: the main camera projects it, then UIMgr's camera
        // places it on the plane of UIMgr's RectTransform.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(UIMgr.Instance.GetComponent<RectTransform>(), screenPos, UIMgr.Instance.UICamera, out UIPos);
        return UIPos;

    }
    /// <summary>
    /// 根据图标类型 获取颜色
    /// </summary>
    public static Color GetColorByColorType(int colorType)
    {
        Color color = Color.white;
        switch (colorType)
        {
            case 1:
                color = Color.red;
                break;
            case 2:
                color = Color.yellow;
                break;
            case 3:
                color = Color.blue;
                break;
            case 4:
                color = Color.green;
                break;
            case 5:
                // Channels are written as 0 to 255 and divided by 255 into Unity's 0 to 1 range;
                // types outside 1 to 6, including 0, stay white.
                color = new Color(127 / 255f, 0 / 255f, 127 / 255f);
                break;
            case 6:
                color = new Color(255 / 255f, 192 / 255f, 203 / 255f);
                break;
        }
        return color;
    }
    //获取另外一个随机颜色
    public static Color GetRandomColorByColorType(int colorType)
    {
        // Range with int arguments excludes the upper bound, so draws run from 0 to 6. Type 0 maps
        // to white, so the result can be white, but the passed type itself is never returned.
        int tempType = UnityEngine.Random.Range(0, 7);
        while (tempType == colorType)
        {
            tempType = UnityEngine.Random.Range(0, 7);
        }
        return GetColorByColorType(tempType);
    }

    public static AndroidJavaObject GetActivity()
    {
        // Both Android handles are created on first use and reused afterwards.
        if (activity == null)
        {
            AndroidJavaClass hmsHelperClass = new AndroidJavaClass("com.hms.hms_analytic_activity.HmsAnalyticActivity");
            activity = hmsHelperClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return activity;
    }

    public static AndroidJavaClass GetActivityClass()
    {
        if (activityClass == null)
        {
            activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }
        return activityClass;
    }

    public static int GetConstNumber(string key)
    {
       return  ExcelDataManager.Instance.mConstNumberSerialize.GetConstNumberData(key).Number;
    }

    /// <summary>
    /// 给定开始点 给定顶点 给定终点  一共3个点 3个点确定一个二阶贝塞尔曲线 按照分辨率算法返回
    /// </summary>
    public static List<Vector3> DoMoveBezierPath(List<Vector3> poslist, int reslution = 10)
    {
        List<Vector3> path = new List<Vector3>();
        // Any count other than exactly three points returns null, not an empty list.
        if (poslist.Count != 3)
        {
            return null;
        }
        for (int i = 0; i <= reslution; i++)
        {
            // Produces reslution + 1 points including both ends. With 2, t is 0, 0.5 and 1, and
            // the middle point is 0.25 P0 + 0.5 P1 + 0.25 P2.
            float t = (float)i / reslution;
            var pos = (1 - t) * (1 - t) * poslist[0] + 2 * (1 - t) * t * poslist[1] + t * t * poslist[2];
            path.Add(pos);
        }
        return path;
    }

    /// <summary>
    /// 把 -2.4，0.3, 4.5 类似这样的 数值 设置成 -2,0,4 箱
    /// </summary>
    public static Vector3 ToIntV3(this Vector3 v3)
    {
        // Mathf.RoundToInt rounds halves to the even neighbour, so 5.5 becomes 6 while 4.5 becomes
        // 4.
        return new Vector3(Mathf.RoundToInt(v3.x), Mathf.RoundToInt(v3.y), Mathf.RoundToInt(v3.z));
    }
    /// <summary>
    /// 判断屏幕位置上是否有UI
    /// </summary>
    public static bool IsPointerOverGameObject(Vector2 mousePosition)
    {
        //实例化点击事件
        PointerEventData eventDateCurPosition = new PointerEventData(EventSystem.current);
        //将点击位置的屏幕坐标赋值给点击事件
        eventDateCurPosition.position = mousePosition;
        // A hit from any raycaster counts, including graphics that only take raycasts;
        // EventSystem.current must exist.
        List<RaycastResult> result = new List<RaycastResult>();
        //向点击处发射射线
        EventSystem.current.RaycastAll(eventDateCurPosition, result);
        //返回射线检测结果
        if (result.Count > 0)
        {
            return true;
        }
        return false;
    }

    public static List<int> SplitStr2IntList(string str)
    {
        List<int> list = new List<int>();
        if (string.IsNullOrEmpty(str))
        {
            return list;
        }
        string[] strs = str.Split('|');

        foreach (var item in strs)
        {
            // int.Parse throws on any non-numeric piece, so "1||2" fails on its empty middle part;
            // null or empty input gives an empty list.
            int i = int.Parse(item);
            list.Add(i);
        }
        return list;
    }
    public static List<string> SplitStr2StringList(string str)
    {
        List<string> list = new List<string>();
        if (string.IsNullOrEmpty(str))
        {
            return list;
        }
        // Empty pieces are kept: "a||b" gives "a", "" and "b".
        string[] strarr = str.Split('|');
        for (int i = 0; i < strarr.Length; i++)
        {
            list.Add(strarr[i]);
        }
        return list;
    }

    public static Vector3 Str2V3(string str)
    {
        string[] strs = str.Split(';');

        Vector3 v3 = Vector3.zero;
        // A string without exactly three ';' parts, such as "1;2", is logged and yields
        // Vector3.zero.
        if (strs.Length == 3)
        {
            v3 = new Vector3(float.Parse(strs[0]), float.Parse(strs[1]), float.Parse(strs[2]));
        }
        else
        {
            Debug.Log("格式错误请检查：" + str);
        }

        return v3;
    }
    public static List<Vector3> Str2List_V3(string str)
    {
        List<Vector3> list = new List<Vector3>();
        if (str == "")
        {
            return list;
        }
        // Each '|' piece is one vector, so "1;2;3|4;5;6" gives two.
        string[] strs = str.Split('|');

        for (int i = 0; i < strs.Length; i++)
        {
            list.Add(Str2V3(strs[i]));
        }

        return list;
    }


    /// <summary>
    /// 从小变大
    /// </summary>
    public static void DoOpenAnim(this Transform transform, TweenCallback endAction)
    {
        // Scale is set to zero first so the pop-up always grows from nothing; the callback runs
        // when the 0.2 s tween completes.
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.2f).onComplete += endAction;
    }

    /// <summary>
    /// 从大变小
    /// </summary>
    public static void DoCloseAnim(this Transform transform, TweenCallback endAction)
    {

        // Shrinks from whatever scale the transform has at the moment of the call.
        transform.DOScale(Vector3.zero, 0.2f).onComplete += endAction;
    }



}
