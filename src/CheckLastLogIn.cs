/*
 * Keeps a daily login streak in PlayerPrefs when the object wakes. Awake compares the stored
 * last-login day with today and then keeps, extends or restarts the streak. It stores today as the
 * new last-login day, and a new day also sets EveryDay to 1 and clears DayBtn01.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CheckLastLogIn : MonoBehaviour
{
    public static CheckLastLogIn Instance;
    public bool FirstLogIn;
    void Awake()
    {
        Instance = this;
        FirstLogIn = false;
        // Seeds the counter so the first read below finds 0.
        if (!PlayerPrefs.HasKey("LogInNum"))
        {
            PlayerPrefs.SetInt("LogInNum", 0);
        }


        int check = CheckLogIn();
        if (check == 0)
        {
            FirstLogIn = false;
            Debug.Log("今日再次登录");
        }
        else
        {
            //断签则从第1天重新计算
            if (check == -1) PlayerPrefs.SetInt("LogInNum", 0);
            // After a -1 reset this raises the streak from 0 to 1, so today counts as day one.
            ConsecutiveDaysAddOne();
            FirstLogIn = true;
            Debug.Log("今天首次登录");
        }

        // Saved as eight digits in year, month, day order, the layout CheckLogIn slices apart. It
        // must run after CheckLogIn, which reads the previous value.
        PlayerPrefs.SetString("LastLogIn", DateTime.Now.ToString("yyyy-MM-dd").Replace("-", ""));
        
    }
    /// <summary>
    /// 连续登录天数+1
    /// </summary>
    public void ConsecutiveDaysAddOne()
    {
        Debug.Log("登录天数+1");
        int Num = PlayerPrefs.GetInt("LogInNum");
        PlayerPrefs.SetInt("LogInNum", Num + 1);
        Debug.Log("具有天数" + PlayerPrefs.GetInt("LogInNum"));
        PlayerPrefs.SetInt("DayBtn01", 0);
        PlayerPrefs.SetInt("EveryDay", 1);
    }

    /// <summary>
    /// 返回0为今日再次登录；1为首次登陆；-1为前两天没登陆过
    /// </summary>
    /// <returns></returns>
    public int CheckLogIn()
    {
        string LastLogIn = PlayerPrefs.GetString("LastLogIn", "");
        Debug.Log("判断上次登陆的时间信息:01:" + LastLogIn);
        if (LastLogIn.CompareTo("") == 0)
        {
            Debug.Log("判断上次登陆的时间信息:02");
            return -1;
        }
        else
        {
            
            // The saved value splits by position: characters 0–3 are the year, 4–5 the month and
            // 6–7 the day.
            int year = int.Parse(LastLogIn.Remove(4));
            int month = int.Parse(LastLogIn.Remove(0, 4).Remove(2));
            int day = int.Parse(LastLogIn.Remove(0, 6));
            DateTime lastDate = new DateTime(year, month, day);
            DateTime date = System.DateTime.Now;
            // Days truncates the span from the stored day's midnight to now. Any time yesterday
            // gives 1, any time today gives 0, and two days or more falls through to -1.
            if ((date - lastDate).Days == 1)
            {
                return 1;
            }
            else if ((date - lastDate).Days == 0)
            {
                return 0;
            }
            else 
            {
                return -1;
            }

        }
    }

}
