/*
 * Holds the state shared by every fish in the tank: identifiers, scene references, health and coin
 * stats, and ten level thresholds that are compared against livingTime. Update counts down a
 * 30-second timer. Each time it expires, Update adds 30 to livingTime and calls InitLevel, which
 * picks the highest level whose threshold livingTime exceeds and rescales the fish. Tweens are
 * kept in runningTw and repeateTimerTw so that BeRemove and BeEat can kill them before destroying
 * the GameObject. Both methods also drop the fish from world.fishEntityPool and send CS_removeFish
 * with uuid through the player's baseEntityCall.
 */
using UnityEngine;
using KBEngine;
using System.Collections.Generic;
using DG.Tweening;

public class FishBaseEntity : BaseMono
{
    public FishType type;
    public uint uuid;
    public int Id;

    public Transform transform;
    public GameObject gameObject;
    public Animator animator;
    public SpriteRenderer render;


    public SafeInt level = new SafeInt(1);
    public SafeInt fullHealth = new SafeInt(100);
    public SafeInt curHealth = new SafeInt(100);
    public SafeInt costHealth = new SafeInt(3);
    public SafeInt coinAmount = new SafeInt(0);
    public SafeInt coinTimeAmount = new SafeInt(0);
    public SafeInt produceTime = new SafeInt(0);
    public SafeInt meatAddHealth = new SafeInt(0);
    public SafeUInt livingTime = new SafeUInt(0);
    /// <summary>
    /// Level thresholds in livingTime units. InitLevel compares livingTime against level2Exp
    /// through level10Exp, and GetNextLevelTimeNeed returns the threshold one above curLevel.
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

    public bool isBeEat;
    public SafeInt curLevel = new SafeInt(1);
    /// <summary>
    /// Hit budget for boss attacks, reduced by BeEatByBoss. The fish is eaten once it drops to zero
    /// or below.
    /// </summary>
    public SafeInt curBeAttackTimeLeft = new SafeInt(1000);


    /// <summary>
    /// Returns the livingTime threshold of the level after curLevel; for example, curLevel 3 gives
    /// level4Exp. At level 10, or for any value outside 1 to 9, it returns 0.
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
    /// Tweens owned by this fish. Both removal paths kill them before destroying the GameObject, so
    /// their callbacks no longer run against the destroyed transform.
    /// </summary>
    public List<Tweener> runningTw = new List<Tweener>();
    public List<Tweener> repeateTimerTw = new List<Tweener>();



    public FishBaseEntity(World world) : base(world)
    {
    }


    public void ClearRunningTw()
    {
        // Walks backward so that each removal cannot shift entries not yet visited.
        for (int i = runningTw.Count - 1; i >= 0; i--)
        {
            runningTw[i].Kill();
            runningTw[i] = null;
            runningTw.Remove(runningTw[i]);
        }
    }

    public void ClearRunningRepeatTimerTw()
    {
        for (int i = repeateTimerTw.Count - 1; i >= 0; i--)
        {
            repeateTimerTw[i].Kill();
            repeateTimerTw[i] = null;
            repeateTimerTw.Remove(repeateTimerTw[i]);
        }
    }


    public override void Awake()
    {

    }

    /// <summary>
    /// Removal path that does not eat the fish; TransFishEntity calls it once its fade-out
    /// finishes. Setting isBeEat first lets other code treat the fish as gone.
    /// </summary>
    public void BeRemove()
    {
        isBeEat = true;
        world.fishEntityPool.Remove(this);
        ClearRunningTw();
        ClearRunningRepeatTimerTw();
        UnityEngine.MonoBehaviour.Destroy(gameObject);
        var player = (Avatar)KBEngine.KBEngineApp.app.player();
        Debug.LogError("鱼BeRemove" + Id);
        player.baseEntityCall.CS_removeFish(uuid);
    }

    /// <summary>
    /// Same teardown as BeRemove, plus the eat sound, but here the server is notified before the
    /// local cleanup.
    /// </summary>
    public void BeEat()
    {
        isBeEat = true;
        Utils.Singleton<BgmMgr>.Instance().PlayEatSounds();
        ((Avatar)KBEngine.KBEngineApp.app.player()).baseEntityCall.CS_removeFish(uuid);
        world.fishEntityPool.Remove(this);
        ClearRunningTw();
        ClearRunningRepeatTimerTw();
        UnityEngine.MonoBehaviour.Destroy(gameObject);
    }

    /// <summary>
    /// With the starting budget of 1000 and damage 300, the budget goes 700, 400, 100 and then
    /// -200, so the fourth hit calls BeEat.
    /// </summary>
    public void BeEatByBoss(int damage)
    {
        curBeAttackTimeLeft.Num -= damage;
        if (curBeAttackTimeLeft.Num <= 0)
        {
            BeEat();
        }

    }


    /// <summary>
    /// Clamps to fullHealth: with full 100, current 95 and amount 10, the result is 100 rather than
    /// 105. Negative amounts are not floored at zero.
    /// </summary>
    public void AddHealth(int amount)
    {
        if (curHealth.Num + amount >= fullHealth.Num)
        {
            curHealth.Num = fullHealth.Num;
        }
        else
        {
            curHealth.Num += amount;
        }
    }

    /// <summary>
    /// Adds first and then clamps, which gives the same result as AddHealth. FoodEntity.BeEatByFish
    /// feeds fish through this method.
    /// </summary>
    public void IncreaseEnergy(int amount)
    {
        curHealth.Num += amount ;
        if (curHealth.Num >= fullHealth.Num)
        {
            curHealth.Num = fullHealth.Num;
        }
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
    /// <summary>
    /// Seconds left until the next livingTime step. It is reset to 30 rather than carried over, so
    /// any overshoot from the frame that crossed zero is dropped.
    /// </summary>
    float duration = 30f;

    /// <summary>
    /// Tests thresholds from level 10 down and stops at the first one livingTime strictly exceeds,
    /// so the highest qualifying level wins. For example, livingTime 300 with level3Exp 270 and
    /// level4Exp 640 gives level 3 and scale 1.4. Scale grows by 0.2 per level up to 2.6 at level
    /// 9, then jumps to 3 at level 10.
    /// </summary>
    public void InitLevel()
    {
        if (livingTime.Num > level10Exp.Num)
        {
            // Returning early when the fish is already at this level keeps the scale from being
            // reassigned on every check.
            if (curLevel.Num == 10)
            {
                return;
            }
            curLevel.Num = 10;
            transform.localScale = Vector3.one * 3f;

            return;
        }

        if (livingTime.Num > level9Exp.Num)
        {
            if (curLevel.Num == 9)
            {
                return;
            }
            curLevel.Num = 9;
            transform.localScale = Vector3.one * 2.6f;

            return;
        }

        if (livingTime.Num > level8Exp.Num)
        {
            if (curLevel.Num == 8)
            {
                return;
            }
            curLevel.Num = 8;
            transform.localScale = Vector3.one * 2.4f;
            return;
        }

        if (livingTime.Num > level7Exp.Num)
        {
            if (curLevel.Num == 7)
            {
                return;
            }
            curLevel.Num = 7;
            transform.localScale = Vector3.one * 2.2f;
            return;
        }

        if (livingTime.Num > level6Exp.Num)
        {
            if (curLevel.Num == 6)
            {
                return;
            }
            curLevel.Num = 6;
            transform.localScale = Vector3.one * 2f;
            return;
        }

        if (livingTime.Num > level5Exp.Num)
        {
            if (curLevel.Num == 5)
            {
                return;
            }
            curLevel.Num = 5;
            transform.localScale = Vector3.one * 1.8f;
            return;
        }

        if (livingTime.Num > level4Exp.Num)
        {
            if (curLevel.Num == 4)
            {
                return;
            }
            curLevel.Num = 4;
            transform.localScale = Vector3.one * 1.6f;
            return;
        }

        if (livingTime.Num > level3Exp.Num)
        {
            if (curLevel.Num == 3)
            {
                return;
            }
            curLevel.Num = 3;
            transform.localScale = Vector3.one * 1.4f;
            return;
        }

        if (livingTime.Num > level2Exp.Num)
        {
            if (curLevel.Num == 2)
            {
                return;
            }
            curLevel.Num = 2;
            transform.localScale = Vector3.one * 1.2f;
            return;
        }

        else
        {
            // Reached when livingTime does not exceed level2Exp, so a fish whose livingTime no
            // longer passes that threshold is put back to level 1.
            if (curLevel.Num == 1)
            {
                return;
            }
            curLevel.Num = 1;
            transform.localScale = Vector3.one;
        }

    }


    /// <summary>
    /// livingTime therefore grows in steps of 30, one step per 30 seconds of accumulated frame
    /// time.
    /// </summary>
    public override void Update()
    {
        duration -= Time.deltaTime;
        if (duration <= 0)
        {
            duration = 30f;
            livingTime.Num += 30;
            InitLevel();
        }
    }
}
