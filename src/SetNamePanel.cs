/*
 * Name and avatar panel. Show activates it, fills the name field from PlayerData, and requests the
 * head sprite by HeadID, assigning the sprite when the loader's callback runs. The Go button only
 * hides the panel, so nothing typed in the name field is stored here.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetNamePanel : MonoBehaviour
{
    [SerializeField] private Image ImageHead;
    [SerializeField] private InputField InputFieldName;
    [SerializeField] private Button BtnPhoto;
    [SerializeField] private Button BtnGo;

    private void Awake()
    {
        BtnGo.onClick.AddListener(OnClickBtnGo);
        BtnPhoto.onClick.AddListener(OnClickBtnPhoto);
    }

    private void OnClickBtnPhoto()
    {
        Debug.LogError("敬请期待！");
    }

    private void OnClickBtnGo()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        ResourceMgr.Instance.LoadSprite(PlayerData.Instance.HeadID,  (Sprite sprite) =>
            {
                ImageHead.sprite = sprite;
            }
        );
        InputFieldName.text = PlayerData.Instance.Name;
    }
}
