/*
 * Runs one gold fish in the tank. Its stats come from a config table keyed by its Id, and it
 * wanders between random points inside a fixed rectangle while a repeating timer drops coins at
 * its position. On a fixed interval, Update drains health through DeduceEnergy, which turns the
 * hungry color pulse on or off and starts the die sequence at zero. Update then scans the world's
 * food pool. Below 60% of full health, the fish locks onto the nearest nearby food and chases it
 * with DOTween moves that re-aim until it is within 0.1 units. Every move tween goes into
 * runningTw, so a new move clears the previous one first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LitJson;
using Utils;
using UnityEngine;
using Random = UnityEngine.Random;

public class GoldFishEntity : FishBaseEntity
{
    public SafeInt energyForMeatFish = new SafeInt(100);
    /// <summary>
    /// Set by AttractByFood, which also raises its isBeTargeted count, and read on every re-aim in
    /// UpdateChangeDestination.
    /// </summary>
    public FoodEntity curChaseFood;
    /// <summary>
    /// True while a chase runs. It stops AttractByFood from choosing another target until the food
    /// is reached or found already eaten.
    /// </summary>
    public bool isAlerted;

    public DOTweenAnimation hungryAnimation;
    /// <summary>
    /// Holds the looping color tweens started by PlayHungryAnimation; KillAllColorTws kills and
    /// empties them.
    /// </summary>
    public List<Tweener> colorTws = new List<Tweener>();
    /// <summary>
    /// Seconds between health drains; Update reloads tmpDeduceDuration with this after each drain.
    /// </summary>
    public float defaultDeduceDuration = 2f;
    
    /// <summary>
    /// Set once in DeduceEnergy. From then on, Update and OnRandomMoveComplete return at once, so
    /// only the die sequence moves the fish.
    /// </summary>
    public bool isDead = false;
    /// <summary>
    /// Coin timer created in Start and killed in OnFadeComplete, so no coins drop once the fish has
    /// faded out.
    /// </summary>
    public Tweener repeatTimer;

    /// <summary>
    /// FoodAttractFishes considers only food closer than this many units.
    /// </summary>
    public float alertDistance = 3f;
    /// <summary>
    /// Keeps DeduceEnergy from adding another endless color tween on every drain while the fish
    /// stays hungry.
    /// </summary>
    private bool isHungryAnimating;
    private bool isMovingToFood;

    /// <summary>
    /// Cleared and refilled on every FoodAttractFishes call, so it holds only the current frame's
    /// candidates.
    /// </summary>
    private List<FoodEntity> tmpFood = new List<FoodEntity>();

    /// <summary>
    /// Countdown to the next drain. It starts at 0, so the first Update that runs drains health at
    /// once and then reloads it to defaultDeduceDuration.
    /// </summary>
    public float tmpDeduceDuration;
    
    
    #region 自由运动范围

    /// <summary>
    /// Rectangle in local units from which Start and OnRandomMoveComplete pick wander targets.
    /// </summary>
    private float minX = -4.23f;
    private float maxX = 3.38f;
    private float minY = -0.67f;
    private float maxY = 2.88f;

    #endregion

    /// <summary>
    /// Wander speed in units per second; chases use twice this.
    /// </summary>
    private float constSpeed = 0.25f;
    
    public GoldFishEntity(World world) : base(world)
    {
    }

    /// <summary>
    /// The experience for level n is base_time + grow_time * n³. With base 10 and grow 2, level 3
    /// needs 10 + 2 * 27 = 64. int.Parse throws if an entry is missing or not a number. InitLevel
    /// is called only after all ten thresholds are set.
    /// </summary>
    public void InitExp()
    {
        string baseTime = (String)SluaConfigMgr.Instance().GetLuaTableValue("GoldFishPropConfig", this.Id.ToString(), "base_time");
        string growTime = (String)SluaConfigMgr.Instance().GetLuaTableValue("GoldFishPropConfig", this.Id.ToString(), "grow_time");
        int baseTimeValue = int.Parse(baseTime);
        int growTimeValue = int.Parse(growTime);
        this.level1Exp.Num = baseTimeValue + growTimeValue;
        this.level2Exp.Num = baseTimeValue + growTimeValue * 8;
        this.level3Exp.Num = baseTimeValue + growTimeValue * 27;
        this.level4Exp.Num = baseTimeValue + growTimeValue * 64;
        this.level5Exp.Num = baseTimeValue + growTimeValue * 125;
        this.level6Exp.Num = baseTimeValue + growTimeValue * 216;
        this.level7Exp.Num = baseTimeValue + growTimeValue * 343;
        this.level8Exp.Num = baseTimeValue + growTimeValue * 512;
        this.level9Exp.Num = baseTimeValue + growTimeValue * 729;
        this.level10Exp.Num = baseTimeValue + growTimeValue * 1000;
        InitLevel();
    }

    /// <summary>
    /// Each stat is base + grow * curLevel from the same table, so curLevel must already hold the
    /// intended level before this runs. Current health is refilled to the new full value.
    /// </summary>
    public void InitGoldFishData()
    {
        string baseHp = (String)SluaConfigMgr.Instance().GetLuaTableValue("GoldFishPropConfig", this.Id.ToString(), "base_hp");
        string growHp = (String)SluaConfigMgr.Instance().GetLuaTableValue("GoldFishPropConfig", this.Id.ToString(), "grow_hp");
        int baseHpValue = int.Parse(baseHp);
        int growHpValue = int.Parse(growHp);
        this.fullHealth.Num = baseHpValue + growHpValue * this.curLevel.Num;
        this.curHealth.Num = this.fullHealth.Num;
        string baseCoin = (String)SluaConfigMgr.Instance().GetLuaTableValue("GoldFishPropConfig", this.Id.ToString(), "base_coin");
        string growCoin = (String)SluaConfigMgr.Instance().GetLuaTableValue("GoldFishPropConfig", this.Id.ToString(), "grow_coin");
        int baseCoinValue = int.Parse(baseCoin);
        int growCoinValue = int.Parse(growCoin);
        this.coinAmount.Num = baseCoinValue + growCoinValue * this.curLevel.Num;
        string baseProduceTime = (String)SluaConfigMgr.Instance().GetLuaTableValue("GoldFishPropConfig", this.Id.ToString(), "base_producetime");
        string growProduceTime = (String)SluaConfigMgr.Instance().GetLuaTableValue("GoldFishPropConfig", this.Id.ToString(), "grow_producetime");
        int baseProduceTimeValue = int.Parse(baseProduceTime);
        int growProduceTimeValue = int.Parse(growProduceTime);
        // Production time is subtracted per level, so higher levels drop coins more often: base
        // 10, grow 1 and level 3 give 7 seconds.
        this.produceTime.Num = baseProduceTimeValue - growProduceTimeValue * this.curLevel.Num;
        string baseCost = (String)SluaConfigMgr.Instance().GetLuaTableValue("GoldFishPropConfig", this.Id.ToString(), "base_cost");
        string growCost = (String)SluaConfigMgr.Instance().GetLuaTableValue("GoldFishPropConfig", this.Id.ToString(), "grow_cost");
        int baseCostValue = int.Parse(baseCost);
        int growCostValue = int.Parse(growCost);
        this.costHealth.Num = baseCostValue + growCostValue * this.curLevel.Num;
        string baseMeatHealth = (String)SluaConfigMgr.Instance().GetLuaTableValue("GoldFishPropConfig", this.Id.ToString(), "base_meatAddHealth");
        string growMeatHealth = (String)SluaConfigMgr.Instance().GetLuaTableValue("GoldFishPropConfig", this.Id.ToString(), "grow_meatAddHealth");
        int baseMeatHealthValue = int.Parse(baseMeatHealth);
        int growMeatHealthValue = int.Parse(growMeatHealth);
        // meatAddHealth is the amount a meat fish gains when it eats this fish.
        this.meatAddHealth.Num = baseMeatHealthValue + growMeatHealthValue * this.curLevel.Num;
    }

    /// <summary>
    /// Returns at once unless health is under 60% of full (full 100 needs curHealth below 60) and
    /// no chase is running.
    /// </summary>
    public void AttractByFood(FoodEntity food)
    {
        if (curHealth.Num >= fullHealth.Num * 0.6f)
        {
            return;
        }
        if (isAlerted)
        {
            return;
        }
        isAlerted = true;
        //现在不降低饥饿值
        curChaseFood = food;
        // FoodAttractFishes skips food whose count is above 3, so this limits how many fish pile
        // onto one piece.
        curChaseFood.isBeTargeted++;
        ToEatFood();
    }

    /// <summary>
    /// Wander loop. Each finished move picks a new random point and chains itself through
    /// onComplete, so wandering continues until a chase or death clears runningTw. Duration is
    /// distance / speed: a 1-unit move takes 4 s at 0.25. Each leg waits a random 0 to defaultDelay
    /// seconds before starting.
    /// </summary>
    public void OnRandomMoveComplete(float defaultDelay = 2f)
    {
        if (isDead)
        {
            return;
        }
        ClearRunningTw();
        animator.SetBool("slow", true);
        Vector2 pos = new Vector2(Random.Range(minX, maxX), Random.Range(minY, maxY));
        var time = Vector2.Distance(pos, transform.position) / constSpeed;
        bool bRight = pos.x > transform.position.x;
        // Flipped when the target lies to the right of the fish.
        render.flipX = bRight;
        var localMoveTw = transform.DOLocalMove(pos, time).SetDelay(Random.Range(0f, defaultDelay));
        runningTw.Add(localMoveTw);
        localMoveTw.onComplete = () => OnRandomMoveComplete();
    }

    /// <summary>
    /// The fish flips over in 1 s, then drifts 0.2 units up while fading out over 2.5 s; the end of
    /// the fade removes it.
    /// </summary>
    public void PlayDieAnimation()
    {
        StopHungryAnimation();
        BgmMgr.Instance().PlayDieSounds();
        animator.SetBool("die", true);
        // Stops any wander or chase tween so only the die tweens move the body.
        ClearRunningTw();
        var rotate = transform.DOLocalRotate(new Vector3(-180, 0, 0), 1f, RotateMode.Fast);
        runningTw.Add(rotate);
        rotate.onComplete = () =>
        {
            Vector3 target = new Vector3(transform.position.x, transform.position.y + 0.2f, 0);
            var move = transform.DOLocalMove(target, 1f);
            runningTw.Add(move);
            var fade = render.DOFade(0f, 2.5f);
            runningTw.Add(fade);
            fade.onComplete = OnFadeComplete;
        };
    }

    /// <summary>
    /// Taking the fish out of world.fishEntityPool first means meat fish scanning the pool no
    /// longer find it.
    /// </summary>
    public void OnFadeComplete()
    {
        world.fishEntityPool.Remove(this);
        ClearRunningTw();
        KillAllColorTws();
        repeatTimer.Kill(false);
        BeRemove();
    }

    /// <summary>
    /// Three bands after each drain. Above 60% of full, the pulse stops. Above 0 and up to 60%, the
    /// pulse starts once. At 0 or below, the fish dies once. With full 100 and cost 15, health goes
    /// 85, 70 (normal), 55, 40, 25, 10 (hungry), then -5 (dead).
    /// </summary>
    public void DeduceEnergy()
    {
        //减少能量
        curHealth.Num -= costHealth.Num;
        //死亡动画
        if (curHealth.Num <= fullHealth.Num * 0.6f)
        {
            if (curHealth.Num <= 0)
            {
                //死亡条件并且还没死亡
                if (!isDead)
                {
                    isDead = true;
                    StopHungryAnimation();
                    PlayDieAnimation();
                }
            }
            else
            {
                //播放饥饿动画
                if (!isDead && !isHungryAnimating)
                {
                    PlayHungryAnimation();
                }
            }
        }
        else
        {
            StopHungryAnimation();
        }
    }

    /// <summary>
    /// Re-aims the chase at the food's current position. If another fish has eaten it, the chase is
    /// dropped and wandering resumes with no delay. Within 0.1 units, the fish eats it and wanders
    /// on.
    /// </summary>
    public void UpdateChangeDestination()
    {
        if (curChaseFood.isBeEat == true)
        {
            isAlerted = false;
            OnRandomMoveComplete(0f);
            return;
        }
        if (Vector2.Distance(curChaseFood.transform.position, transform.position) > .1f)
        {
            ClearRunningTw();
            var pos = (Vector2) curChaseFood.transform.position;
            var time = Vector2.Distance(pos, transform.position) / (constSpeed * 2f);
            bool bRight = pos.x > transform.position.x;
            render.flipX = bRight;
            var localMoveTw = transform.DOLocalMove(pos, time);
            runningTw.Add(localMoveTw);
            // The countdown starts at 0.1 s and is checked only every fifth frame of this tween.
            // Once it has run out, a fresh tween toward the food's new position replaces this one,
            // so moving food is tracked roughly every 0.1 s or 5 frames, whichever comes later.
            float duration = 0.1f;
            int frame = 0;
            localMoveTw.onUpdate = () =>
            {
                frame ++;
                duration -= Time.deltaTime;
                if (frame % 5 == 0)
                {
                    if (curChaseFood.isBeEat == true)
                    {
                        isAlerted = false;
                        OnRandomMoveComplete(0f);
                        return;
                    }
                    
                    if (duration < 0)
                    {
                        UpdateChangeDestination();
                    }
                }
            };
            // Covers reaching the old target before the next re-aim fires.
            localMoveTw.onComplete = () => UpdateChangeDestination();
        }
        else
        {
            isAlerted = false;
            curChaseFood.BeEatByFish(this);
            // After eating, the normal random start delay applies to the next wander leg.
            OnRandomMoveComplete();
        }
    }

    public override void Awake()
    {
    }

    /// <summary>
    /// Loops forever (-1) between the current color and the target color over 1 s, shaped by the
    /// world's curve, until StopHungryAnimation kills it.
    /// </summary>
    public void PlayHungryAnimation()
    {
        Color tagetColor = new Color();
        tagetColor.r = 0.95f;
        tagetColor.g = 0.89f;
        tagetColor.b = 0.60f;
        tagetColor.a = 1f;
        var tw = render.DOColor(tagetColor, 1f);
        tw.SetLoops(-1);
        tw.SetEase(world.fishHungryAnimatonCurve);
        colorTws.Add(tw);
        isHungryAnimating = true;
    }

    /// <summary>
    /// Resets the flag so DeduceEnergy can start the pulse again later, and restores plain white.
    /// </summary>
    public void StopHungryAnimation()
    {
        isHungryAnimating = false;
        KillAllColorTws();
        render.color = Color.white;
    }

    public void KillAllColorTws()
    {
        // Walks backward so removing an entry does not shift the ones still to visit.
        for (int i = colorTws.Count - 1; i >= 0; i--)
        {
            colorTws[i].Kill(false);
            colorTws.Remove(colorTws[i]);
        }
    }

    /// <summary>
    /// The first wander leg starts with no delay. The coin timer fires every produceTime seconds
    /// and drops coinAmount coins at the fish's position. The Unity null checks skip the drop if
    /// the object has already been destroyed.
    /// </summary>
    public override void Start()
    {
        ClearRunningTw();
        render = transform.GetComponent<SpriteRenderer>();
        Vector3 pos = new Vector2(Random.Range(minX, maxX), Random.Range(minY, maxY));
        var time = Vector2.Distance(pos, transform.position) / constSpeed;
        bool bRight = pos.x > transform.position.x;
        render.flipX = bRight;
        var localMoveTw = transform.DOLocalMove(pos, time);
        runningTw.Add(localMoveTw);
        localMoveTw.onComplete = () => OnRandomMoveComplete();
        Debug.LogError("produceTime.Num == " + produceTime.Num);
        repeatTimer =Helper.RepeatTimer(produceTime.Num, null, (o) =>
        {
             if (gameObject != null && transform != null)
             {
                 world.UseCoin(transform.position, coinAmount.Num);
             }
        });
        repeateTimerTw.Add(repeatTimer);
    }

    /// <summary>
    /// First chase leg, at twice the wander speed, with the animator's "slow" flag off. Food that
    /// is missing or already eaten leaves the current movement untouched.
    /// </summary>
    public void ToEatFood()
    {
        if (curChaseFood == null)
        {
            return;
        }

        if (curChaseFood.isBeEat)
        {
            return;
        }
        ClearRunningTw();
        animator.SetBool("slow", false);
        Vector2 pos = curChaseFood.transform.position;
        var time = Vector2.Distance(pos, transform.position) / (constSpeed * 2f);
        bool bRight = pos.x > transform.position.x;
        render.flipX = bRight;
        var localMoveTw = transform.DOLocalMove(pos, time);
        runningTw.Add(localMoveTw);
        // After 0.2 s, every frame hands over to UpdateChangeDestination, which replaces this
        // tween with its own re-aiming one.
        float duration = 0.2f;
        localMoveTw.onUpdate = () =>
        {
            duration -= Time.deltaTime;
            if (duration < 0)
            {
                UpdateChangeDestination();
            }
        };
        localMoveTw.onComplete = () => UpdateChangeDestination();
    }

    /// <summary>
    /// Runs every frame while alive. It collects food closer than alertDistance with at most 3 fish
    /// targeting it. It then passes the nearest to AttractByFood, which makes the hunger and alert
    /// checks.
    /// </summary>
    public void FoodAttractFishes()
    {
        if (world.inUseFoodPool.Count == 0)
        {
            return;
        }
        tmpFood.Clear();
        for (int i = 0; i < world.inUseFoodPool.Count; i++)
        {
            if (world.inUseFoodPool[i] == null)
            {
                continue;
            }
            if (Vector2.Distance(world.inUseFoodPool[i].transform.position, transform.position) < alertDistance && world.inUseFoodPool[i].isBeTargeted <= 3)
            {
                tmpFood.Add(world.inUseFoodPool[i]);
            }
        }

        if (tmpFood.Count == 0)
        {
            return;
        }

        AttractByFood(GetNearestFood(tmpFood));
    }

    /// <summary>
    /// Sorts candidates by distance and returns the closest. OrderBy is stable, so ties keep list
    /// order. An empty list throws on index 0, and a food listed twice makes Dictionary.Add throw.
    /// </summary>
    public FoodEntity GetNearestFood(List<FoodEntity> list)
    {
        Dictionary<FoodEntity, float> distDic = new Dictionary<FoodEntity, float>();
        for (int i = 0; i < list.Count; i++)
        {
            float dist = Vector2.Distance(list[i].transform.position, transform.position);
            distDic.Add(list[i], dist);
        }

        distDic = distDic.OrderBy(o => o.Value).ToDictionary(p => p.Key, p => p.Value);
        return distDic.Keys.ToList()[0];
    }

    /// <summary>
    /// A dead fish stops ticking here. Otherwise it drains health on its interval, then looks for
    /// food.
    /// </summary>
    public override void Update()
    {
        if (isDead)
        {
            return;
        }
        base.Update();
        tmpDeduceDuration -= Time.deltaTime;
        if (tmpDeduceDuration < 0)
        {
            tmpDeduceDuration = defaultDeduceDuration;
            DeduceEnergy();
        }
        FoodAttractFishes();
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
