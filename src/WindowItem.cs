/*
 * Represents a window the character can land on. Init gives it a layer, a window type and a
 * question type, and JumpEnter uses those two types to choose the animation, sound and character
 * call on landing. A right answer keeps the character standing. A wrong answer reports to
 * GenrateWindowManager and briefly disables the collider. An empty special window queues a
 * power-up on the character's EnterIdelAction. JumpExit plays a leaving sound only while a
 * character is recorded here, and SetNotShow fades the window out and deactivates it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class WindowItem : MonoBehaviour
{
    private Collider2D mCollider2D;

    private Animator mAnimator;

    public WindowQuestionType WindowQuestionType = WindowQuestionType.None;

    /// <summary>
    /// This layer is passed to the character on landing and to the power-up and wrong-answer calls.
    /// </summary>
    public int CurLayer;

    public WindowType WindowType = WindowType.Normal;

    private CharacterController2D mCharacterController2D;

    /// <summary>
    /// Holds the running HideColliderIE while it runs. HideCollider checks it so that repeated
    /// calls within the second neither stack coroutines nor extend the time the collider is off.
    /// </summary>
    private Coroutine mCoroutine;
    public bool BShow = true;
    SpriteRenderer[] SpriteRenderers;
    private void Awake()
    {
        // Index 1 takes the second Collider2D found in the hierarchy search, so the object needs
        // at least two colliders or this throws. HideCollider toggles only this one.
        mCollider2D = GetComponentsInChildren<Collider2D>()[1];

        mAnimator = GetComponent<Animator>();

       SpriteRenderers= GetComponentsInChildren<SpriteRenderer>();
    }

    public void Init(int layer, WindowType windowType, WindowQuestionType windowQuestionType)
    {
        CurLayer = layer;
        WindowType = windowType;
        WindowQuestionType = windowQuestionType;
    }

    public void HideCollider()
    {
        if (mCoroutine != null)
            return;
        mCoroutine = StartCoroutine(HideColliderIE());
    }

    /// <summary>
    /// Disables the collider for one second, then re-enables it and clears mCoroutine so that a
    /// later call can start again.
    /// </summary>
    IEnumerator HideColliderIE()
    {
        mCollider2D.enabled = false;
        yield return new WaitForSeconds(1f);
        mCollider2D.enabled = true;

        mCoroutine = null;
    }

    public void JumpExit()
    {
        // Acts only when JumpEnter recorded a character, and clearing it first turns a second call
        // into a no-op.
        if (mCharacterController2D == null)
            return;
        mCharacterController2D = null;
        mAnimator.SetTrigger("Jump");

        var id = 0;

        switch (WindowType)
        {
            case WindowType.Normal:
                // With int bounds, Random.Range excludes the maximum, so this picks 256, 257 or 258.
                id = 256 + UnityEngine.Random.Range(0, 3);
                AudioManager.Instance.PlayAudio(id);
                break;
            case WindowType.Angle:
                AudioManager.Instance.PlayAudio(256);
                break;
            case WindowType.Rianbow:
                // Picks 263, 264 or 265.
                id = 263 + UnityEngine.Random.Range(0, 3);
                AudioManager.Instance.PlayAudio(id);
                break;
            case WindowType.Giraffe:
                AudioManager.Instance.PlayAudio(266);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void JumpEnter(CharacterController2D characterController2D)
    {
        // Recorded so that JumpExit knows a character is here. The wrong-answer branch clears it
        // again.
        mCharacterController2D = characterController2D;
        characterController2D.SetLayer(CurLayer);
        switch (WindowQuestionType)
        {
            case WindowQuestionType.None:
                characterController2D.SetTroggleGround();

                switch (WindowType)
                {
                    case WindowType.Normal:
                        mAnimator.SetTrigger("Stand");
                        break;
                    case WindowType.Angle:
                        // Power-up windows don't act at once: the prop call, capturing CurLayer,
                        // is added to EnterIdelAction for the character to run later.
                        characterController2D.EnterIdelAction += () =>
                        {
                            characterController2D.UseAngleProps(CurLayer);
                        };
                        break;
                    case WindowType.Rianbow:
                        characterController2D.EnterIdelAction += () =>
                        {
                            characterController2D.UseRainbowProps(CurLayer);
                        };
                        break;
                    case WindowType.Giraffe:
                        characterController2D.EnterIdelAction += () =>
                        {
                            characterController2D.UseGiraffeProps(CurLayer);
                        };
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                break;
            case WindowQuestionType.WrongAnswer:
                // After a wrong answer the collider is off for one second, and clearing the
                // recorded character makes a following JumpExit do nothing.
                HideCollider();
                GenrateWindowManager.Instance.SetWrongAnswer(CurLayer);
                mCharacterController2D = null;
                AudioManager.Instance.PlayAudio(261);

                characterController2D.SetWrongAnswer();
                break;

            case WindowQuestionType.Answer:
                mAnimator.SetTrigger("Stand");
                characterController2D.SetRightAnswer();
                AudioManager.Instance.PlayAudio(260);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void SetNotShow()
    {
        BShow = false;

        for (int i = 0; i < SpriteRenderers.Length; i++)
        {
            // Each renderer gets its own callback that deactivates the whole object, so the object
            // goes inactive when the first 0.5-second fade completes.
            SpriteRenderers[i].DOFade(0, 0.5f).onComplete += () => { gameObject.SetActive(false); };
        }
    }
}
