/*
 * Enables a claim button only when the EveryDay flag is nonzero. Clicking it grants 200 money and
 * clears the flag until a new login day sets it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class EveryDay : MonoBehaviour
{
    public Button Btn_QueDing;
    void Start()
    {
        Btn_QueDing.onClick.AddListener(OnClick);
        // A missing key reads as 0, so the button starts disabled.
        if (PlayerPrefs.GetInt("EveryDay") == 0)
        {
            Btn_QueDing.interactable = false;
            return;
        }
        Btn_QueDing.interactable = true;
    }

    void Update()
    {
        
    }
    /// <summary>
    /// 领取奖励给200金币，点击确定后获得奖励，按钮呈灰色（设置为false）
    /// </summary>
    public void OnClick()
    {
        PlayerData.Instance.AddMoney(200);
        Btn_QueDing.interactable = false;
        PlayerPrefs.SetInt("EveryDay",0);
    }
}
