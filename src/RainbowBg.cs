/*
 * Fades a sprite in on the ShowRainbowBG event and out on the CloseRainbowBG event, listening only
 * while the component is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class RainbowBg : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer SpriteRenderer;


    public bool BShow;

    private void Start()
    {
        // A zero-duration fade makes the sprite transparent from the first frame, so it stays
        // hidden until a show event arrives.
        SpriteRenderer.DOFade(0, 0);
    }

    private void OnEnable()
    {
        EventManager.AddListener(EventType.ShowRainbowBG, ShowRainbowBG);
        EventManager.AddListener(EventType.CloseRainbowBG, CloseRainbowBG);
    }

    private void CloseRainbowBG(object obj)
    {
        Close();
    }

    private void OnDisable()
    {
        EventManager.RemoveListener(EventType.ShowRainbowBG, ShowRainbowBG);
        EventManager.RemoveListener(EventType.CloseRainbowBG, CloseRainbowBG);
    }

    private void ShowRainbowBG(object obj)
    {
        Show();
    }

    public void Show()
    {
        // The fade in takes 0.2 seconds, faster than the 0.5-second fade out in Close; each fade
        // replaces one still running.
        SpriteRenderer.DOKill();
        SpriteRenderer.DOFade(1, 0.2f);
    }

    public void Close()
    {
        SpriteRenderer.DOKill();
        SpriteRenderer.DOFade(0, 0.5f);
    }
}
