/*
 * Plays the giraffe helper: it slides in from the right to a point offset from a target, jumps,
 * makes the character do its giraffe jump, then slides back out. Instance is set in Awake so other
 * code can reach it.
 */
using UnityEngine;
using DG.Tweening;

public class GiraffeEffect : MonoBehaviour
{
    Animator mAnimator;
    [SerializeField]
    Vector3 Interval = new Vector3(4.5f,3.16f,0);
    public static GiraffeEffect Instance;
    private CharacterController2D mCharacterController;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        mAnimator= GetComponent<Animator>();
    }
    public void Move(Vector3 targetPos,CharacterController2D characterController2D)
    {
        mCharacterController = characterController2D;
        transform.position = new Vector3(13, targetPos.y, 0);
        Vector3 pos = new Vector3(targetPos.x,targetPos.y,0)+Interval;
        // After the 0.5 s approach, Jump plays at once, the character jumps 0.8 s later and the
        // giraffe leaves at 1 s.
        transform.DOMove(pos,0.5f).onComplete += () =>
         {
             Jump();
             Invoke("JumpGiraffe",0.8f);
             Invoke("MoveBack",1);
         };
    }
    void JumpGiraffe()
    {
        if (mCharacterController == null)
        {
            return;
        }
        mCharacterController.JumpGiraffe();
    }
    public void MoveBack()
    {
        transform.DOMove(new Vector3(11 , transform.position.y, 0), 0.5f);
    }
    public void Jump()
    {
        mAnimator.SetTrigger("Jump");
    }
}
