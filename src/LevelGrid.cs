/*
 * Collapsible container for one kingdom's level buttons. Init sets the open size and calls Show,
 * which toggles between open and closed by tweening sizeDelta.y with DOTween over animTime.
 * Because bShow starts true, the Show inside Init collapses a freshly built grid.
 */
using DG.Tweening;
using UnityEngine;

public class LevelGrid : MonoBehaviour
{
    private RectTransform _rectTransform;
    [SerializeField]
    private float animTime = 0.1f;

    private bool bShow = true;
    /// <summary>
    /// Only stored; the open size actually used is targetV2.
    /// </summary>
    private float height;
    private Vector2 targetV2;
    private void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
    }
    public void Init(float height)
    {
        this.height = height;
        targetV2 = new Vector2(_rectTransform.sizeDelta.x, height);
        _rectTransform.sizeDelta = targetV2;
        Show();
    }
    public void Show()
    {
        // The state flips first, so each call alternates: open, then closed, then open.
        bShow = !bShow;
        if (bShow)
        {
            // The object is activated before growing so the tween is visible; on collapse it is
            // deactivated only when the shrink finishes.
            gameObject.SetActive(bShow);
            _rectTransform.DOSizeDelta(targetV2, animTime);
        }
        else
        {
            _rectTransform.DOSizeDelta(new Vector2(targetV2.x, 0), animTime).onComplete += delegate ()
            {
                // This reads bShow when the tween completes, so if Show ran again meanwhile the
                // object stays active.
                gameObject.SetActive(bShow);
            };
        }
    }
}
