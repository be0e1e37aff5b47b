/*
 * Shows the player's head sprite and name, refreshing both from PlayerData on every Show call,
 * even when hiding, and using a fixed default name when Name is null.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LoginStatusPanel : MonoBehaviour
{
    [SerializeField]
    private Image ImageHead;
    [SerializeField]
    private Text TextName;

    public  void Show(bool isshow =true)
    {
        gameObject.SetActive(isshow);
        ResourceMgr.Instance.LoadSprite(PlayerData.Instance.HeadID, (Sprite sprite) =>
        {
            ImageHead.sprite = sprite;
        });
        if (PlayerData.Instance.Name == null)
        {
            TextName.text = "一只小绵羊";
        }
        else
        {
            TextName.text = PlayerData.Instance.Name;
        }
    }
}
