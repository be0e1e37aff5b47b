/*
 * Handles phone-number sign-in. A valid number enables the code button, and a click on it requests
 * an SMS code through LoginView while running a 60-second countdown on that button. A non-empty
 * code enables the login button, which hands the code to LoginView.PhoneLogin and hides the panel.
 * The buttons in BtnList map by list position to LoginType cases that call store-account sign-in
 * and save-archive helpers. codeCountDown is shared by the countdown coroutine and the
 * number-field handler, and that handler can end the wait early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PlayerIdentity.UI;
using UnityEngine.UI;


public class SelecetLoginTypePanel : MonoBehaviour
{
    [SerializeField] private List<Button> BtnList = new List<Button>();
   
    [SerializeField]private Button CloseBtn;
    [SerializeField]private Button VerificationCodeBtn;
    [SerializeField]private InputField NumberInputField;    
    [SerializeField]private InputField VerificationCodeInputField;
    [SerializeField]private Button LoginBtn;

    /// <summary>
    /// Seconds left before another code may be requested; 0 or below means a code can be sent.
    /// </summary>
    private int codeCountDown = 0;
    private const string SmsCodeButtonDefaultText = "获取验证码";
    private void Awake()
    {
        for (int i = 0; i < BtnList.Count; i++)
        {
            // Copying the loop variable gives each closure its own index. Capturing i directly
            // would give every button the final count.
            var index = i;
            BtnList[i].onClick.AddListener(() =>
            {
                OnClickBtn(index);
            });
        }

        CloseBtn.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });

        LoginBtn.onClick.AddListener(OnClickLoginBtn);
        VerificationCodeBtn.onClick.AddListener(OnClickVerificationCodeBtn);
        NumberInputField.onValueChanged.AddListener(OnValueChangeNumberInputField);
        VerificationCodeInputField.onValueChanged.AddListener(OnValueChangeVerificationCodeInputField);


    }
    private void OnValueChangeVerificationCodeInputField(string value)
    {
        if (FormUtils.AreInputFieldsNotEmpty(VerificationCodeInputField.text))   
        {
            if (!LoginBtn.IsInteractable())
            {
                LoginBtn.interactable = true;
            }
            return;
        }
        if (LoginBtn.IsInteractable())
        {
             LoginBtn.interactable = false;
        }
    }

    private void OnValueChangeNumberInputField(string value)
    {
        // && binds tighter than ||. The button enables when the field is non-empty and no
        // countdown is running, or whenever "+86" plus the text is a valid number, even
        // mid-countdown. Enabling it sets codeCountDown to -1, which makes a running countdown
        // leave its loop after its next one-second tick.
        if (FormUtils.AreInputFieldsNotEmpty(NumberInputField.text) && IsCodeSendable()
            || FormValidator.IsValidPhoneNumber(GetPhoneNumber()))
        {
            if (!VerificationCodeBtn.IsInteractable())
            {
                VerificationCodeBtn.GetComponentInChildren<Text>().text = SmsCodeButtonDefaultText;
                codeCountDown = -1;
                VerificationCodeBtn.interactable = true;
            }
            
            return;
        }
        if (VerificationCodeBtn.IsInteractable())
        {
            VerificationCodeBtn.interactable = false;
        }
      
    }

    private string GetPhoneNumber()
    {
        // The field holds only the local digits; the "+86" prefix is added here for both
        // validation and the request.
        return "+86" + NumberInputField.text;
    }

    private bool IsCodeSendable()
    {
        return codeCountDown <= 0;
    }
    
    private void OnClickLoginBtn()
    {
        if (FormValidator.IsValidSmsCode(VerificationCodeInputField.text))
        {
            LoginView.Instance.PhoneLogin(VerificationCodeInputField.text);
            gameObject.SetActive(false);
        }
        else
        {
            Debug.LogError("验证码格式错误");
        }

    }
    private void OnClickVerificationCodeBtn()
    {
        if (FormValidator.IsValidPhoneNumber(GetPhoneNumber()))
        {
            
            // The countdown starts before the request, so the button stays disabled even if the
            // request fails.
            StartSmsCodeCountDown();
            LoginView.Instance.RequestSmsCode(GetPhoneNumber());
            
        }
        else
        {
            Debug.LogError("手机号码格式错误");
        }
    }
    
    private void StartSmsCodeCountDown()
    {
        if (VerificationCodeBtn.IsInteractable())
        {
            VerificationCodeBtn.interactable = false;
        }

        // Example: from 60 the coroutine waits a second and decrements each pass, showing 59 down
        // to 0. It still loops at 0, so after one more second the count reaches -1 and the default
        // label and button come back, about 61 seconds after the click.
        codeCountDown = 60;
        StopCoroutine("RefreshNextCodeTime");
        StartCoroutine("RefreshNextCodeTime");
    }
    
    private IEnumerator RefreshNextCodeTime()
    {
        while (codeCountDown >= 0)
        {
            yield return new WaitForSeconds(1);
            codeCountDown--;
            VerificationCodeBtn.GetComponentInChildren<Text>().text = codeCountDown.ToString();
        }
        VerificationCodeBtn.GetComponentInChildren<Text>().text = SmsCodeButtonDefaultText;
        VerificationCodeBtn.interactable = true;
    }

    private void OnClickBtn(int index)
    {
        // The list index is cast straight to LoginType, so BtnList order must match the enum
        // order. An index with no matching case throws ArgumentOutOfRangeException, and only the
        // first case hides the panel.
        switch ((LoginType)index)
        {
            case LoginType.Weixin:
                HuaweiLogin.signIn();
                gameObject.SetActive(false);
                break;
                
            case LoginType.QQ:
              HuaweiLogin.loadArchiveDetails();
                break;
            
            case LoginType.Weibo:
                HuaweiLogin.UpdateArchiveDetails("我是张三！！！！~");
                break;
            case LoginType.fgkd:
               
                HuaweiLogin.GetArchiveSummaryList();
                break;
            case LoginType.fdsa:
                HuaweiLogin.InitArchiveDetails();
                
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(index), index, null);
        }
        // Reached after every handled case, because each case breaks instead of returning.
        Debug.LogError("暂未快放！");
    }
}
