/*
 * Lazily created singleton that keeps the bAgreement flag in SaveManager as the text form of a
 * bool.
 */
using System;
using UnityEngine;

public class LoginViewManager
{
    
    private LoginViewManager()
    {
        
    }

    private const string bAgreement = "bAgreement";
    
    private static LoginViewManager instance;

    public static LoginViewManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LoginViewManager();
            }

            return instance;
        }
    }


    public bool GetBAgreement()
    {
        String bAgreementString =  SaveManager.Instance.Get(bAgreement);
        bool result = false;
        // TryParse leaves result false when the text is missing or unparsable, so any unreadable
        // value reads as not agreed.
        bool.TryParse(bAgreementString, out result);
        return result;
    }
    
    public void SetBAgreement(bool flag)
    {
        SaveManager.Instance.Put(bAgreement, flag.ToString());
    }
}
