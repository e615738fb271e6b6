/*
 * A pet in the tank whose size grows with how long it has lived. Update counts down 30 seconds,
 * adds 30 to livingTime and calls InitLevel, which picks a level from the ten living-time
 * thresholds and scales the transform to match. GetNextLevelTimeNeed reads the same thresholds for
 * the following level. BeRemove takes the pet out of the world pool, kills its tweens, destroys
 * its object and asks the server to remove it by uuid.
 */
using DG.Tweening;
using KBEngine;
using System;
using System.Collections.Generic;
using UnityEngine;
public class PetBaseEntity : BaseMono
{
    public SpriteRenderer render;
    public Transform transform;
    public GameObject gameObject;
    public Animator animator;
    public uint uuid;
    public int Id;
    /// <summary>
    /// Tweens tied to this pet; BeRemove kills and clears both lists before the object is
    /// destroyed.
    /// </summary>
    public List<Tweener> runningTw = new List<Tweener>();
    public List<Tweener> repeateTimerTw = new List<Tweener>();

    public SafeInt coinAmount = new SafeInt(0);
    public SafeInt produceTime = new SafeInt(0);
    public SafeInt attackAmount = new SafeInt(0);
    public SafeUInt livingTime = new SafeUInt(0);//存活时间/秒
    /// <summary>
    /// Living-time thresholds in seconds, one per level. level1Exp is never read, since level 1 is
    /// the fallback when no other threshold is passed.
    /// </summary>
    public SafeInt level1Exp = new SafeInt(0);
    public SafeInt level2Exp = new SafeInt(0);
    public SafeInt level3Exp = new SafeInt(0);
    public SafeInt level4Exp = new SafeInt(0);
    public SafeInt level5Exp = new SafeInt(0);
    public SafeInt level6Exp = new SafeInt(0);
    public SafeInt level7Exp = new SafeInt(0);
    public SafeInt level8Exp = new SafeInt(0);
    public SafeInt level9Exp = new SafeInt(0);
    public SafeInt level10Exp = new SafeInt(0);
    /// <summary>
    /// Starts at 1; InitLevel writes it only when the computed level differs.
    /// </summary>
    public SafeInt curLevel = new SafeInt(1);


    /// <summary>
    /// Seconds left until the next 30-second living-time step.
    /// </summary>
    private float duration = 30f;

    public PetBaseEntity(World world) : base(world)
    {
    }
    /// <summary>
    /// Returns the threshold of the level after curLevel; for example, level 3 gives level4Exp. At
    /// level 10, or any level outside 1 to 9, it returns 0.
    /// </summary>
    public int GetNextLevelTimeNeed()
    {
        if (curLevel.Num == 1)
        {
            return level2Exp.Num;
        }
        if (curLevel.Num == 2)
        {
            return level3Exp.Num;
        }
        if (curLevel.Num == 3)
        {
            return level4Exp.Num;
        }
        if (curLevel.Num == 4)
        {
            return level5Exp.Num;
        }
        if (curLevel.Num == 5)
        {
            return level6Exp.Num;
        }
        if (curLevel.Num == 6)
        {
            return level7Exp.Num;
        }
        if (curLevel.Num == 7)
        {
            return level8Exp.Num;
        }
        if (curLevel.Num == 8)
        {
            return level9Exp.Num;
        }
        if (curLevel.Num == 9)
        {
            return level10Exp.Num;
        }

        return 0;
    }
    /// <summary>
    /// Thresholds are tested from level 10 down, and the first one that livingTime strictly exceeds
    /// wins. With level2Exp = 60 and level3Exp = 180, a pet at 120 seconds is level 2 and one at
    /// exactly 60 is still level 1. Each branch returns early when the level is unchanged, so the
    /// scale is set only on a change. Scale rises by 0.2 per level from 1.0 up to 2.6 at level 9,
    /// then jumps to 3.0 at level 10.
    /// </summary>
    public void InitLevel()
    {
        if (livingTime.Num > level10Exp.Num)
        {
            if (curLevel.Num == 10)
            {
                return;
            }
            curLevel.Num = 10;
            transform.localScale = Vector3.one * 3.0f;
        }
        else if (livingTime.Num > level9Exp.Num)
        {
            if (curLevel.Num == 9)
            {
                return;
            }
            curLevel.Num = 9;
            transform.localScale = Vector3.one * 2.6f;
        }
        else if (livingTime.Num > level8Exp.Num)
        {
            if (curLevel.Num == 8)
            {
                return;
            }
            curLevel.Num = 8;
            transform.localScale = Vector3.one * 2.4f;
        }
        else if (livingTime.Num > level7Exp.Num)
        {
            if (curLevel.Num == 7)
            {
                return;
            }
            curLevel.Num = 7;
            transform.localScale = Vector3.one * 2.2f;
        }
        else if (livingTime.Num > level6Exp.Num)
        {
            if (curLevel.Num == 6)
            {
                return;
            }
            curLevel.Num = 6;
            transform.localScale = Vector3.one * 2.0f;
        }
        else if (livingTime.Num > level5Exp.Num)
        {
            if (curLevel.Num == 5)
            {
                return;
            }
            curLevel.Num = 5;
            transform.localScale = Vector3.one * 1.8f;
        }
        else if (livingTime.Num > level4Exp.Num)
        {
            if (curLevel.Num == 4)
            {
                return;
            }
            curLevel.Num = 4;
            transform.localScale = Vector3.one * 1.6f;
        }
        else if (livingTime.Num > level3Exp.Num)
        {
            if (curLevel.Num == 3)
            {
                return;
            }
            curLevel.Num = 3;
            transform.localScale = Vector3.one * 1.4f;
        }
        else if (livingTime.Num > level2Exp.Num)
        {
            if (curLevel.Num == 2)
            {
                return;
            }
            curLevel.Num = 2;
            transform.localScale = Vector3.one * 1.2f;
        }
        else
        {
            if (curLevel.Num == 1)
            {
                return;
            }
            curLevel.Num = 1;
            transform.localScale = Vector3.one;
        }
    }
    public void BeRemove()
    {
        this.world.petEntityPool.Remove(this);
        ClearRunningTw();
        ClearRunningRepeatTimerTw();
        UnityEngine.Object.Destroy(this.gameObject);
        Avatar avatar = (Avatar)KBEngineApp.app.player();
        Debug.LogError("宠物BeRemove" + this.Id);
        // The server request is sent last, after the local object is destroyed, and nothing here
        // waits for a reply.
        avatar.baseEntityCall.CS_removeFish(this.uuid);
    }

    public void ClearRunningTw()
    {
        // Walks backwards so that removing entries does not shift the ones still to visit.
        for (int i = runningTw.Count - 1; i >= 0; i--)
        {
            runningTw[i].Kill(false);
            runningTw[i] = null;
            runningTw.Remove(runningTw[i]);
        }
    }
    public void ClearRunningRepeatTimerTw()
    {
        for (int i = repeateTimerTw.Count - 1; i >= 0; i--)
        {
            repeateTimerTw[i].Kill(false);
            repeateTimerTw[i] = null;
            repeateTimerTw.Remove(repeateTimerTw[i]);
        }
    }
    public override void Awake()
    {

    }


    public override void FixedUpdate()
    {
    }

    public override void OnDestory()
    {
    }

    public override void OnDisable()
    {
    }

    public override void OnEnable()
    {
    }

    public override void Start()
    {
    }

    public override void Update()
    {
        // When the countdown crosses zero it is reset to a full 30 instead of carrying the
        // overshoot, so each step lasts at least 30 seconds of frame time.
        duration -= Time.deltaTime;
        if (duration <= 0)
        {
            duration = 30f;
            // Living time advances only in 30-second steps, so a level change can lag its
            // threshold by up to 30 seconds.
            livingTime.Num += 30;
            InitLevel();//30秒更新一次体型
        }
    }
}
