/*
 * Moves the player character between stacked windows and platforms by giving its Rigidbody2D
 * velocities that arc onto a target one layer above the current one. Each jump happens in two
 * steps: a method triggers the jump animation and appends the physics step to StartJumpAction, and
 * startJump later runs and clears everything that was queued. Collisions while falling or shaking
 * land the character on a window or platform. The answer, prop and giraffe methods feed the same
 * queue for scripted jumps. BCanJump, the active PlayerAnim's idle state, gates click input and
 * each Use...Props method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class CharacterController2D : MonoBehaviour
{
    /// <summary>
    /// Apex of a JumpToTarget arc lies this far above the target's height.
    /// </summary>
    [SerializeField]
    private float addHeight = 2f;
    /// <summary>
    /// Lower bound on the duration returned by GetJumpToTargetTime.
    /// </summary>
    [SerializeField]
    private float time = 2;
    [SerializeField]
    private float XSpeed = 2;

    private Rigidbody2D mRigidbody2D;
    [SerializeField]
    private PlayerAnim mPlayerAnim;

    /// <summary>
    /// One PlayerAnim per outfit; UpdateDressUp keeps only the one at the dress-up ID's index
    /// active.
    /// </summary>
    [SerializeField]
    List<PlayerAnim> PlayerAnims = new List<PlayerAnim>();

    public static CharacterController2D Instance;
    /// <summary>
    /// A click is accepted only on a window or platform whose layer is exactly curLayer + 1.
    /// </summary>
    int curLayer = 0;
    WindowItem curWindowItem;
    /// <summary>
    /// Queued jump physics, run and cleared by startJump; += lets several closures pile up until
    /// then.
    /// </summary>
    System.Action StartJumpAction;
    public System.Action EnterIdelAction;
    public bool BCanJump
    {
        get { return mPlayerAnim.IsIdelState(); }
    }
    /// <summary>
    /// Running ResetXDrag coroutine, stopped when a new jump starts so an old timer cannot zero the
    /// horizontal gravity mid-arc.
    /// </summary>
    Coroutine ResetXCoroutine;
    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        mRigidbody2D = GetComponent<Rigidbody2D>();

        UpdateDressUp();
    }

    void Update()
    {
        // bJumpingTwoLayer blocks clicks from when JumpTwoLayer queues its jump until that jump
        // starts.
        if (Input.GetMouseButtonUp(0) && !bJumpingTwoLayer && BCanJump && !Util.IsPointerOverGameObject(Input.mousePosition))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only colliders on the "UI" physics layer within 100 units of the camera ray can be
            // clicked.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 100, LayerMask.GetMask("UI"));
            Debug.DrawRay(ray.origin, ray.direction * 100, Color.yellow);
            if (hit)
            {
                Debug.DrawLine(ray.origin, hit.point);
                GameObject target = hit.collider.gameObject;
                Debug.Log("click object name is " + target.name);
                Debug.Log("click object pos is " + target.transform.position);
                WindowItem windowItem = target.GetComponent<WindowItem>();
                if (windowItem != null && windowItem.CurLayer == curLayer + 1)
                {
                    // While the manager reports BEffect, a toast is shown instead of jumping.
                    if (GenrateWindowManager.Instance.BEffect)
                    {
                        UIMgr.Instance.ShowToast("请先使用魔法棒清除障碍", 2);
                    }
                    else
                    {
                        // The hit is captured by the closure, so the jump goes to the target that
                        // was clicked even though it runs later in startJump.
                        mPlayerAnim.SetJump();
                        StartJumpAction += () =>
                        {
                            JumpToTarget(hit.transform.position);
                        };
                    }

                }

                Platform platform = target.GetComponent<Platform>();
                if (platform != null && platform.curLayer == curLayer + 1)
                {
                    mPlayerAnim.SetJump();
                    StartJumpAction += () =>
                    {
                        JumpToTarget(hit.transform.position);
                    };

                }
            }
        }
    }

    /// <summary>
    /// Landing is processed only while falling or shaking; contacts in other states are ignored.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if (mPlayerAnim.IsFallState() || mPlayerAnim.IsShakeState())
        {
            if (other.gameObject.tag == "window")
            {
                // The window's collider sits on a child, so the WindowItem is looked up on its
                // parent.
                WindowItem item = other.transform.parent.gameObject.GetComponent<WindowItem>();
                if (item != null)
                {
                    item.JumpEnter(this);
                    curWindowItem = item;
                }
            }
            if (other.gameObject.tag == "Platform")
            {
                Platform platform = other.gameObject.GetComponent<Platform>();
                Debug.Log("platform.IsEnd:" + platform.GetIsEnd(), platform.gameObject);
                platform.JumpHere(this);
                mPlayerAnim.SetTriggerGround();
            }
        }
    }

    /// <summary>
    /// Does nothing unless a window was landed on and not since left.
    /// </summary>
    public void PlayJumpWindow()
    {
        if (curWindowItem != null)
            curWindowItem.JumpExit();
    }

    /// <summary>
    /// If the ID matches no index, every outfit is hidden and mPlayerAnim keeps its previous value.
    /// </summary>
    public void UpdateDressUp()
    {
        int dressID = PlayerData.Instance.GetDressUpID();
        for (int i = 0; i < PlayerAnims.Count; i++)
        {
            if (i == dressID)
            {
                PlayerAnims[i].gameObject.SetActive(true);
                mPlayerAnim = PlayerAnims[i];
            }
            else
            {
                PlayerAnims[i].gameObject.SetActive(false);
            }
        }
    }

    void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "window")
        {
            // Leaving a window while falling keeps curWindowItem set.
            if (mPlayerAnim.IsFallState())
            {
                return;
            }
            WindowItem item = other.transform.parent.gameObject.GetComponent<WindowItem>();
            if (item == curWindowItem)
            {
                curWindowItem = null;
            }

        }
    }

    IEnumerator SetJumpTagetPos(float f, Action endAction)
    {
        yield return new WaitForSeconds(f);
        endAction?.Invoke();

    }

    /// <summary>
    /// Horizontal distance divided by XSpeed, made positive, but never below time; e.g. x = -6,
    /// XSpeed = 2 gives 3, while x = 2 gives 1 and is raised to time (2 by default).
    /// </summary>
    public float GetJumpToTargetTime(Vector3 targetPos)
    {
        float x = targetPos.x - transform.position.x;
        int direction = 1;
        if (x < 0)
        {
            direction = -1;
        }
        float t = (x / XSpeed) * direction;
        if (t < time)
        {
            t = time;
        }
        return t;
    }
    public void EnterIdelState()
    {
        EnterIdelAction?.Invoke();
        EnterIdelAction = null;
    }
    /// <summary>
    /// Solves a ballistic arc whose apex is addHeight above the target. With g = -gravity.y, y =
    /// g·t²/2 gives t = sqrt(2y/g), the time to the apex, and the launch speed is g·t. Sideways,
    /// the start speed is 2x/t and a horizontal gravity of -2x/t² stops that motion after exactly
    /// x, at the apex. Example with g = 10, dy = 1, x = 4: y = 3, t ≈ 0.775, Yspeed ≈ 7.75, X ≈
    /// 10.33. y must be positive for the square root.
    /// </summary>
    public float JumpToTarget(Vector3 targetPos)
    {
        float x = targetPos.x - transform.position.x;
        float y = (targetPos.y - transform.position.y) + addHeight;
        // Despite the name this holds t², not a time.
        float halfTime = (y * 2) / -Physics2D.gravity.y;
        float JumpSpeed = Mathf.Sqrt(halfTime);

        float Yspeed = -JumpSpeed * Physics2D.gravity.y;

        float x2 = x * 2 / halfTime;
        float X = x2 * JumpSpeed;
        Vector2 speed = new Vector2(X, Yspeed);

        mRigidbody2D.velocity = speed;
        if (ResetXCoroutine != null)
        {
            StopCoroutine(ResetXCoroutine);
            ResetXCoroutine = null;
            Physics2D.gravity = new Vector2(0, Physics2D.gravity.y);

        }
        // Physics2D.gravity is global, so for t seconds this horizontal pull acts on every body in
        // the scene, not just the player.
        Physics2D.gravity = new Vector2(-x2, Physics2D.gravity.y);
        ResetXCoroutine = StartCoroutine(ResetXDrag(JumpSpeed));

        Debug.Log(string.Format("x:{0};y:{1};t:{2};Yspeed:{3};mRigidbody2D.velocity:", x, y, JumpSpeed, Yspeed) + mRigidbody2D.velocity);
        // Returns the time to the apex, which the rainbow effect uses.
        return JumpSpeed;
    }

    IEnumerator ResetXDrag(float f)
    {
        yield return new WaitForSeconds(f);
        Physics2D.gravity = new Vector2(0, Physics2D.gravity.y);
    }

    /// <summary>
    /// Fixed upward speed of 15, so the flight lasts dy / 15; e.g. dy = 30, x = 4 gives t = 2 and X
    /// = 2. Callers zero gravityScale so the straight line holds.
    /// </summary>
    float Fly2TargetPos(Vector3 targetPos)
    {
        float x = targetPos.x - transform.position.x;
        float y = (targetPos.y - transform.position.y);
        float t = (y / 15f);
        float X = x / t;
        mRigidbody2D.velocity = new Vector2(X, 15);
        return t;
    }

    public bool UseRainbowProps(int layer)
    {
        if (!BCanJump)
        {
            return false;
        }
        // The manager supplies every waypoint at once; the coroutine jumps to them one after
        // another.
        List<Vector3> TargetPos = GenrateWindowManager.Instance.UseRainbowProps(layer);
        StartCoroutine(StartJumpByRainbow(TargetPos));
        return true;

    }

    public bool UseAngleProps(int layer)
    {
        if (!BCanJump)
        {
            return false;
        }
        mPlayerAnim.SetJump();
        StartJumpAction += () =>
        {
            Vector3 TargetPos = GenrateWindowManager.Instance.UseAngleProps(layer);
            float time = Fly2TargetPos(TargetPos);
            // With gravity off the body flies straight; after the flight time it gets an upward
            // kick of 8 and normal gravity again.
            mRigidbody2D.gravityScale = 0;
            StartCoroutine(SetJumpTagetPos(time, () =>
            {
                mRigidbody2D.velocity = new Vector2(0, 8f);
                mRigidbody2D.gravityScale = 1;
            }));
        };

        return true;

    }
    bool bUsingProp = false;
    /// <summary>
    /// Sets bUsingProp, which makes JumpTwoLayer do nothing until every waypoint is done. Each wait
    /// yields one frame before polling BCanJump, so the poll after SetJump does not run in the same
    /// frame as the trigger.
    /// </summary>
    IEnumerator StartJumpByRainbow(List<Vector3> list)
    {
        bUsingProp = true;
        int i = 0;
        while (i < list.Count)
        {
            yield return null;
            while (!BCanJump)
            {
                yield return null;
            }
            mPlayerAnim.SetJump();
            // i changes later and the closure would see that, so the current value is copied.
            int index = i;
            StartJumpAction += () =>
            {
                float t = JumpToTarget(list[index]);
                // The rainbow grows over 80% of the time to the apex.
                CreateRaibowEffect(list[index], t * 0.8f);

            };
            yield return null;
            while (!BCanJump)
            {
                yield return null;
            }

            i++;
        }
        bUsingProp = false;

    }

    void CreateRaibowEffect(Vector3 endPoint, float time)
    {
        // Picks one of three consecutive audio IDs at random, since the int Random.Range excludes
        // its upper bound.
        int RainbowAudioID = 263 + UnityEngine.Random.Range(0, 3);
        AudioManager.Instance.PlayAudio(RainbowAudioID);
        if (ExcelDataManager.Instance.BInit)
        {
            // The rainbow is spawned only after the Excel data manager reports BInit; the sound
            // plays either way.
            ResourceMgr.Instance.Load<UnityEngine.Object>("Prefabs/Rainbow", (UnityEngine.Object obj) =>
            {
                GameObject rainbow = GameObject.Instantiate(obj) as GameObject;
                rainbow.GetComponent<RainbowMesh>().SetPos(this.transform.position, endPoint, time);
            });

        }
    }
    public bool UseGiraffeProps(int layer)
    {
        if (!BCanJump)
        {
            return false;
        }
        // Starts the giraffe effect with this controller passed in.
        GiraffeEffect.Instance.Move(transform.position, this);
        return true;
    }


    public void JumpGiraffe()
    {
        mPlayerAnim.SetJump();
        StartJumpAction += () =>
        {
            Vector3 TargetPos = GenrateWindowManager.Instance.UseGiraffeProps();
            float time = Fly2TargetPos(TargetPos);
            // Same straight flight as UseAngleProps, wrapped in broadcasts that show and then
            // close the rainbow background.
            EventManager.Broadcast(EventType.ShowRainbowBG, null);
            mRigidbody2D.gravityScale = 0;
            StartCoroutine(SetJumpTagetPos(time, () =>
            {
                EventManager.Broadcast(EventType.CloseRainbowBG, null);
                mRigidbody2D.velocity = new Vector2(0, 8f);
                mRigidbody2D.gravityScale = 1;
            }));
        };
    }

    public void SetLayer(int layer)
    {
        // Sets which layer counts as one step up for click targets, and tells the window manager.
        curLayer = layer;
        GenrateWindowManager.Instance.SetCurLayer(curLayer);
    }

    public void SetWrongAnswer()
    {
        mPlayerAnim.SetShake();
    }

    public void SetRightAnswer()
    {
        mPlayerAnim.SetTriggerGround();
        // Grabbing happens on the next idle entry.
        EnterIdelAction += () =>
        {
            SetGrab();
            StartCoroutine(AddEnterIdelEndFarm());
        };

    }

    /// <summary>
    /// EnterIdelState clears EnterIdelAction right after invoking it, so JumpTwoLayer added during
    /// that call would be wiped; waiting a frame adds it after the clear, so it runs on the
    /// following idle entry.
    /// </summary>
    IEnumerator AddEnterIdelEndFarm()
    {
        yield return null;
        EnterIdelAction += this.JumpTwoLayer;
    }
    public void SetGrab()
    {
        mPlayerAnim.SetGrab();
    }

    bool bJumpingTwoLayer;
    public void JumpTwoLayer()
    {
        if (bUsingProp)
        {
            return;
        }
        bJumpingTwoLayer = true;
        mPlayerAnim.SetJump();
        StartJumpAction += () =>
        {
            Vector3 TargetPos = GenrateWindowManager.Instance.JumpTwoLayer();
            JumpToTarget(TargetPos);
            bJumpingTwoLayer = false;
        };
    }

    public void SetIdel()
    {
        mPlayerAnim.SetIdel();
    }

    public void SetTroggleGround()
    {
        mPlayerAnim.SetTriggerGround();
    }
    /// <summary>
    /// Runs every queued jump, then clears the queue so none repeats on the next call.
    /// </summary>
    public void startJump()
    {
        StartJumpAction?.Invoke();
        StartJumpAction = null;
    }

}
