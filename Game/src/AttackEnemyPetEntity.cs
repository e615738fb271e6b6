/*
 * A pet that wanders at random inside a fixed rectangle and, each frame, is drawn toward a boss
 * from the world's boss pool. It chases the boss at double its wander speed and, once within 0.1
 * units, hits it for attackAmount. Update calls BossAttractPets, which picks a boss and hands it
 * to AttractByBoss. AttractByBoss sets isAlerted, so further calls do nothing until that flag is
 * cleared. ToAttackBoss starts the first chase tween; UpdateChangeDestination then keeps re-aiming
 * at the boss's current position, drops the chase when the boss is eaten, or lands the hit.
 * InitExp and InitConfigData read per-Id values from the AttackPetPropConfig table.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class AttackEnemyPetEntity : PetBaseEntity
{
    /// <summary>
    /// Boss being chased. It is kept after a hit, so BossAttractPets reuses it while its health
    /// stays above zero. UpdateChangeDestination reads it without a null check.
    /// </summary>
    public BossBaseEntity curChaseBoss;
    /// <summary>
    /// While true, AttractByBoss ignores new targets. It is cleared when a wander leg finishes or
    /// when the boss is found eaten.
    /// </summary>
    public bool isAlerted;
    public DOTweenAnimation hungryAnimation;
    public bool isDead;
    public List<Tweener> colorTws = new List<Tweener>();
    public float defaultDeduceDuration = 2f;
    public float alertDistance = 1f;
    public float tmpDeduceDuration;
    private bool isMovingToFood;
    /// <summary>
    /// minX, maxX, minY and maxY bound the random wander targets, in local coordinates because
    /// movement uses DOLocalMove.
    /// </summary>
    private float minX = -4.23f;
    private float maxX = 3.38f;
    private float minY = -0.67f;
    private float maxY = 2.88f;
    /// <summary>
    /// Wander speed in units per second; chases use twice this. Example: a target 1 unit away takes
    /// 4 s to wander to, or 2 s to chase.
    /// </summary>
    float constSpeed = 0.25f;



    private float durationtime = 1.0f;

    public AttackEnemyPetEntity(World world) : base(world)
    {
    }

    /// <summary>
    /// Level n needs base_time + grow_time * n^3, for n from 1 to 10. Example: base_time 10 and
    /// grow_time 2 give level 2 = 10 + 2 * 8 = 26. A missing or non-integer config value makes
    /// int.Parse throw.
    /// </summary>
    public void InitExp()
    {
        string exp1Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("AttackPetPropConfig", Id.ToString(), "base_time");
        string exp2Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("AttackPetPropConfig", Id.ToString(), "grow_time");
        var base_time = int.Parse(exp1Str);
        var grow_time = int.Parse(exp2Str);
        level1Exp.Num = base_time + grow_time;
        level2Exp.Num = base_time + grow_time * 8;
        level3Exp.Num = base_time + grow_time * 27;
        level4Exp.Num = base_time + grow_time * 64;
        level5Exp.Num = base_time + grow_time * 125;
        level6Exp.Num = base_time + grow_time * 216;
        level7Exp.Num = base_time + grow_time * 343;
        level8Exp.Num = base_time + grow_time * 512;
        level9Exp.Num = base_time + grow_time * 729;
        level10Exp.Num = base_time + grow_time * 1000;

        // Runs only after all ten thresholds are filled in.
        InitLevel();
    }


    /// <summary>
    /// Attack is base_attack + grow_attack * curLevel. Example: 5 + 3 * 4 = 17 at level 4. Since it
    /// reads curLevel, call it after the level is known.
    /// </summary>
    public void InitConfigData()
    {
        string attack1Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("AttackPetPropConfig", Id.ToString(), "base_attack");
        string attack2Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("AttackPetPropConfig", Id.ToString(), "grow_attack");
        var base_attack = int.Parse(attack1Str);
        var grow_attack = int.Parse(attack2Str);
        attackAmount.Num = base_attack + grow_attack * curLevel.Num;


    }

    public void InitData()
    {

    }

    //boss吸引宠物
    public void AttractByBoss(BossBaseEntity boss)
    {
        if (isAlerted)
        {
            return;
        }

        isAlerted = true;

        curChaseBoss = boss;

        ToAttackBoss();
    }

    /// <summary>
    /// 继续随机移动
    /// </summary>
    public void OnRandomMoveComplete()
    {
        if (isDead)
        {
            return;
        }
        ClearRunningTw();
        animator.SetBool("slow", true);
        // Each leg picks a fresh random point inside the wander rectangle.
        Vector3 v = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), 0);


        var distance = Vector3.Distance(v, transform.position);
        // Duration is distance divided by speed, so every leg moves at the same pace no matter how
        // long it is.
        float consttime = distance / constSpeed;

        Tweener runningTweener;
        bool isRight = v.x > transform.position.x;
        // The sprite is flipped when the target lies to the right.
        render.flipX = isRight;

        runningTweener = transform.DOLocalMove(v, consttime, false);

        // A random pause of 0 to 2 s before each leg starts.
        var delayTime = UnityEngine.Random.Range(0f, 2f);
        runningTweener.SetDelay(delayTime);

        runningTw.Add(runningTweener);

        // Each finished leg starts the next one, so wandering never ends until isDead is set; a
        // finished leg also lets the next Update attract the pet again.
        runningTweener.onComplete = () =>
        {
            isAlerted = false;
            OnRandomMoveComplete();
        };
    }


    /// <summary>
    /// 更新边游边吃的目的地
    /// </summary>
    public void UpdateChangeDestination()
    {
        // If the boss has been eaten, the chase ends and the pet goes back to wandering, with
        // isAlerted cleared so Update can pick a target again.
        if (this.curChaseBoss.isBeEat == true)
        {
            isAlerted = false;
            ClearRunningTw();
            OnRandomMoveComplete();
            return;
        }
        if (Vector3.Distance(curChaseBoss.transform.position, transform.position) > 0.1f)
        {
            ClearRunningTw();
            var v = curChaseBoss.transform.position;

            var distance = Vector3.Distance(v, transform.position);
            // Chase legs run at double wander speed.
            float consttime = distance / (constSpeed * 2);
            Tweener runningTweener;
            bool isRight = v.x > transform.position.x;
            render.flipX = isRight;
            runningTweener = transform.DOLocalMove(v, consttime, false);

            // The chase re-aims once 0.2 s have passed, but this is only checked on every 5th
            // frame. At 60 fps, 0.2 s is about 12 frames, so the first re-aim comes on frame 15.
            // Re-aiming replaces this tween, which resets both counters.
            float duration = 0.2f;
            int frame = 0;
            runningTweener.onUpdate = () =>
            {
                frame++;
                duration -= Time.deltaTime;

                //当移动的时候时刻检查是否到达
                if (frame % 5 == 0)
                {
                    if (this.curChaseBoss.isBeEat == true)
                    {
                        isAlerted = false;
                        OnRandomMoveComplete();
                        return;
                    }
                    if (duration < 0)
                    {
                        UpdateChangeDestination();
                    }
                }

            };

            // If the tween reaches the old boss position first, the next step is decided again
            // from the boss's current position.
            runningTweener.onComplete = () =>
            {
                UpdateChangeDestination();
            };

            runningTw.Add(runningTweener);
        }
        else
        {
            // Within 0.1 units the hit lands once and the pet returns to wandering; isAlerted stays
            // set until that leg is over, so the next Update does not chase again at once.
            this.curChaseBoss.BeEatByHpAmount(attackAmount.Num);
            Singleton<BgmMgr>.Instance().PlayFightSounds();
            OnRandomMoveComplete();
        }
    }

    public override void Awake()
    {
    }


    /// <summary>
    /// The SpriteRenderer must be fetched here, because every movement method writes render.flipX.
    /// The first leg has no delay and leaves the animator as it is.
    /// </summary>
    public override void Start()
    {
        render = transform.GetComponent<SpriteRenderer>();
        Vector3 v = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), 0);

        Tweener runningTweener;
        var distance = Vector3.Distance(v, transform.position);
        float consttime = distance / constSpeed;


        bool isRight = v.x > transform.position.x;

        render.flipX = isRight;

        runningTweener = transform.DOLocalMove(v, consttime, false);

        runningTw.Add(runningTweener);

        runningTweener.onComplete = () =>
        {
            OnRandomMoveComplete();

        };

    }




    /// <summary>
    /// 走向boss
    /// </summary>
    public void ToAttackBoss()
    {
        // With no boss set, nothing starts and isAlerted stays true.
        if (curChaseBoss == null)
        {
            return;
        }
        // Switches the animator out of the slow wandering state for the chase.
        animator.SetBool("slow", false);
        Vector3 v = curChaseBoss.transform.position;

        var distance = Vector3.Distance(v, transform.position);
        float consttime = distance / (constSpeed * 2);
        Tweener runningTweener;
        bool isRight = v.x > transform.position.x;
        render.flipX = isRight;
        runningTweener = transform.DOLocalMove(v, consttime, false);

        // After 0.1 s of this tween, UpdateChangeDestination takes over and re-aims from then on.
        float duration = 0.1f;
        runningTweener.onUpdate = () =>
        {
            duration -= Time.deltaTime;
            //当移动的时候时刻检查是否到达
            if (duration < 0)
            {
                UpdateChangeDestination();
            }

        };

        runningTweener.onComplete = () =>
        {
            UpdateChangeDestination();
        };

        runningTw.Add(runningTweener);

    }



    /// <summary>
    /// With an empty pool nothing happens. A boss with health above zero is kept; otherwise the
    /// loop returns on its first pass, so only the boss at index 0 is ever chosen.
    /// </summary>
    public void BossAttractPets()
    {

        if (world.bossEntityPool.Count == 0)
        {
            return;
        }
        if (curChaseBoss != null)
        {
            if (curChaseBoss.curHealth.Num > 0)
            {
                AttractByBoss(curChaseBoss);
                return;
            }
        }


        for (int i = 0; i < world.bossEntityPool.Count; i++)
        {
            AttractByBoss(world.bossEntityPool[i]);
            return;
        }
    }

    /// <summary>
    /// This runs every frame, but AttractByBoss does nothing while isAlerted is set.
    /// </summary>
    public override void Update()
    {
        //帧更新的时候需要处理的事情20201010
        BossAttractPets();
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
}
