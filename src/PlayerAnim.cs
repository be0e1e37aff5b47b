/*
 * Links a 2D character's physics and animation. Each physics step sends the Rigidbody2D's vertical
 * velocity to the Animator, and other methods fire Animator triggers or check which state base
 * layer 0 is in. Some calls are passed on to CharacterController2D, and SetJump does both.
 */
using UnityEngine;

public class PlayerAnim : MonoBehaviour
{
    [SerializeField]
    private Animator mAnimator;

    [SerializeField]
    private CharacterController2D mCharacterController2D;

    [SerializeField]
    private Rigidbody2D mRigidbody2D;

    void Awake()
    {
    }
    private void FixedUpdate() {
        // Runs once per physics step, so VelocityY follows the body's vertical speed and is
        // negative while it moves down.
        float y = mRigidbody2D.velocity.y;
        mAnimator.SetFloat("VelocityY",y);
    }
    public void StartJupm()
    {
        mCharacterController2D.startJump();
    }
    public void EnterIdelState(){
        mCharacterController2D.EnterIdelState();
    }

    public void SetJump()
    {
        // Clear Idel first so an unused Idel trigger cannot pull the Animator back out of the
        // jump.
        mAnimator.ResetTrigger("Idel");
        mAnimator.SetTrigger("Jump");
        mCharacterController2D.PlayJumpWindow();
    }

    public bool IsIdelState(){
        bool isIdel = false;
        // Reads only layer 0's current state, which during a transition is still the state being
        // left.
        AnimatorStateInfo aniInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
        if(aniInfo.IsName("qieIdle")) {
            isIdel = true;
        }
        return isIdel;
    }
    public bool IsFallState()
    {
        bool isFall = false;
        AnimatorStateInfo aniInfo = mAnimator.GetCurrentAnimatorStateInfo(0);

        if(aniInfo.IsName("fall"))
        {
            isFall = true;
        }
        return isFall;
        
    }
    public bool IsShakeState(){
        bool isShake = false;
        AnimatorStateInfo aniInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
        if(aniInfo.IsName("shake")){
            isShake = true;
        }
        return isShake;
    }

    public bool IsJumpState()
    {
        bool isJump = false;
        AnimatorStateInfo aniInfo = mAnimator.GetCurrentAnimatorStateInfo(0);

        if(aniInfo.IsName("jump"))
        {
            isJump = true;
        }
        return isJump;
    }

    public void SetIdel()
    {
        mAnimator.SetTrigger("Idel");
    }

    public void SetShake(){
        mAnimator.SetTrigger("Shake");
    }

    public void SetGrab(){
        mAnimator.SetTrigger("Grab");
    }

    public void SetTriggerGround(){
        mAnimator.SetTrigger("TriggerGround");
    }

    public void SetVictory(){
        mAnimator.SetTrigger("Victory");
    }
}
