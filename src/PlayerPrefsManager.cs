/*
 * Wraps PlayerPrefs in static methods and adds an online-time value stored under a key that
 * changes with the local date.
 */
using System;
using UnityEngine;
public class PlayerPrefsManager
{
    public const string OnlineTime = "OnlineTime";

    public static float GetOnlineTime()
    {
        // The key is today's date in yyyy/MM/dd followed by "OnlineTime", so each day starts from
        // the default 0. In a custom format "/" becomes the culture's date separator, so the key
        // also depends on locale.
        return GetFloat(DateTime.Now.ToString("yyyy/MM/dd") + OnlineTime);
    }

    public static void SetOnlineTime(float f)
    {
        SetFloat(DateTime.Now.ToString("yyyy/MM/dd") + OnlineTime,f);
    }
    
    public static int GetInt(string str, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(str, defaultValue);
    }

    public static string GetString(string str, string defaultValue = "")
    {
        return PlayerPrefs.GetString(str, defaultValue);
    }

    public static float GetFloat(string str, float defaultValue = 0)
    {
        return PlayerPrefs.GetFloat(str, defaultValue);
    }


    public static void SetInt(string str, int value = 0)
    {
        PlayerPrefs.SetInt(str, value);
    }

    public static void SetString(string str, string value = "")
    {
        PlayerPrefs.SetString(str, value);
    }

    public static void SetFloat(string str, float value = 0)
    {
        PlayerPrefs.SetFloat(str, value);
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
    
    public static void DeleteKey(string str)
    {
        PlayerPrefs.DeleteKey(str);
    }
    
}
