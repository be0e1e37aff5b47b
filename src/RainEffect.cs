using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VFX;

public class RainEffect : MonoBehaviour
{
    [SerializeField] private VisualEffect rainEffect;
    public bool BEffect = false;

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Turning on shows at once; turning off fades alpha to 0 and deactivates after 2 seconds.
    /// </summary>
    public void SetAlpha(bool flag)
    {
        BEffect = flag;
        SetAlpha(flag ? 1 : 0);
        if (flag)
        {
            // A turn-off still waiting to deactivate must not hide the effect turned on again.
            StopAllCoroutines();
            gameObject.SetActive(flag);
            return;
        }

        // A coroutine cannot start on an inactive object, so an already hidden effect stops here.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        StartCoroutine(SetRain(flag));
    }

    private System.Collections.IEnumerator SetRain(bool flag)
    {
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(flag);
    }

    public void SetAlpha(float f)
    {
        rainEffect.SetFloat("Alpha", f);
    }
}
