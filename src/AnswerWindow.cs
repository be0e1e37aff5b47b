/*
 * Switches off the collider on this object or its children for half a second when HideCollider is
 * called; IsAnswer is a public flag hidden from the Inspector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnswerWindow : MonoBehaviour
{
    private Collider2D mCollider2D;

    [HideInInspector]
    public bool IsAnswer = false;
    Coroutine mCoroutine;
    private void Awake()
    {
        mCollider2D = GetComponentInChildren<Collider2D>();
    }

    public void HideCollider()
    {
        // A call made while the half-second pause is still running is ignored.
        if (mCoroutine != null)
        {
            return;
        }
        mCoroutine = StartCoroutine(HideColliderIE());
    }

    IEnumerator HideColliderIE()
    {
        mCollider2D.enabled = false;
        yield return new WaitForSeconds(0.5f);
        mCollider2D.enabled = true;
        mCoroutine = null;
    }
}
