/*
 * Runs one meat-eating fish. Like the gold fish, it has config-driven stats, a random wander
 * inside a rectangle, a coin timer and a timed health drain, but it hunts fish from
 * world.fishEntityPool instead of food. Below 60% health with no chase running, it shuffles a copy
 * of the pool and picks prey by type: FoodFishEntity first, then GoldFishEntity, then
 * TransFishEntity. The chase re-aims through DOTween until the fish is within 0.1 units. It then
 * marks the prey eaten, calls BeEat on it and gains that prey's meatAddHealth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LitJson;
using Utils;
using UnityEngine;
using Random = UnityEngine.Random;

public class MeatFishEntity : FishBaseEntity
{
    /// <summary>
    /// Prey being chased, typed as the shared base so any of the three prey kinds fits.
    /// </summary>
    public FishBaseEntity curChaseFood;
    /// <summary>
    /// True while a chase runs; FoodAttractFishes will not pick new prey until it is cleared.
    /// </summary>
    public bool isAlerted;

    public DOTweenAnimation hungryAnimation;
    public List<Tweener> colorTws = new List<Tweener>();
    public float defaultDeduceDuration = 2f;
    
    /// <summary>
    /// Set once in DeduceEnergy; Update and OnRandomMoveComplete then return at once.
    /// </summary>
    public bool isDead = false;
    /// <summary>
    /// Countdown to the next drain. It starts at 0, so the first Update drains at once.
    /// </summary>
    public float tmpDeduceDuration;
    /// <summary>
    /// Coin timer from Start, killed in OnFadeComplete.
    /// </summary>
    public Tweener repeatTimer;

    public float alertDistance = 3f;

    private bool isHungryAnimating;

    private bool isMovingToFood;

    /// <summary>
    /// Shuffled copy of the world's fish pool, rebuilt on each hungry scan, so prey of one type is
    /// not always picked in pool order.
    /// </summary>
    private List<FishBaseEntity> tmpRandomList = new List<FishBaseEntity>();
    private List<FishBaseEntity> tmpFood = new List<FishBaseEntity>();

    #region 自由运动范围

    /// <summary>
    /// Rectangle from which wander targets are drawn.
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
    
    public MeatFishEntity(World world) : base(world)
    {
    }

    /// <summary>
    /// Same cubic thresholds as the gold fish, from the meat fish table. With base 10 and grow 2,
    /// level 2 needs 10 + 2 * 8 = 26. int.Parse throws on a missing or non-numeric entry.
    /// </summary>
    public void InitExp()
    {
        string baseTime = (String)SluaConfigMgr.Instance().GetLuaTableValue("MeatFishPropConfig", this.Id.ToString(), "base_time");
        string growTime = (String)SluaConfigMgr.Instance().GetLuaTableValue("MeatFishPropConfig", this.Id.ToString(), "grow_time");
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
    /// Stats are base + grow * curLevel, so curLevel must be set first, and health is refilled to
    /// full. meatAddHealth is not read here; a meat fish's own value matters only when something
    /// else eats it.
    /// </summary>
    public void InitMeatFishData()
    {
        string baseHp = (String)SluaConfigMgr.Instance().GetLuaTableValue("MeatFishPropConfig", this.Id.ToString(), "base_hp");
        string growHp = (String)SluaConfigMgr.Instance().GetLuaTableValue("MeatFishPropConfig", this.Id.ToString(), "grow_hp");
        int baseHpValue = int.Parse(baseHp);
        int growHpValue = int.Parse(growHp);
        this.fullHealth.Num = baseHpValue + growHpValue * this.curLevel.Num;
        this.curHealth.Num = this.fullHealth.Num;
        string baseCoin = (String)SluaConfigMgr.Instance().GetLuaTableValue("MeatFishPropConfig", this.Id.ToString(), "base_coin");
        string growCoin = (String)SluaConfigMgr.Instance().GetLuaTableValue("MeatFishPropConfig", this.Id.ToString(), "grow_coin");
        int baseCoinValue = int.Parse(baseCoin);
        int growCoinValue = int.Parse(growCoin);
        this.coinAmount.Num = baseCoinValue + growCoinValue * this.curLevel.Num;
        string baseProduceTime = (String)SluaConfigMgr.Instance().GetLuaTableValue("MeatFishPropConfig", this.Id.ToString(), "base_producetime");
        string growProduceTime = (String)SluaConfigMgr.Instance().GetLuaTableValue("MeatFishPropConfig", this.Id.ToString(), "grow_producetime");
        int baseProduceTimeValue = int.Parse(baseProduceTime);
        int growProduceTimeValue = int.Parse(growProduceTime);
        // Production time shrinks by grow_producetime per level.
        this.produceTime.Num = baseProduceTimeValue - growProduceTimeValue * this.curLevel.Num;
        string baseCost = (String)SluaConfigMgr.Instance().GetLuaTableValue("MeatFishPropConfig", this.Id.ToString(), "base_cost");
        string growCost = (String)SluaConfigMgr.Instance().GetLuaTableValue("MeatFishPropConfig", this.Id.ToString(), "grow_cost");
        int baseCostValue = int.Parse(baseCost);
        int growCostValue = int.Parse(growCost);
        this.costHealth.Num = baseCostValue + growCostValue * this.curLevel.Num;
    }

    /// <summary>
    /// If several arguments are non-null, food fish wins over gold fish, and gold fish over trans
    /// fish. With all three null, curChaseFood keeps its previous target, and ToEatFood chases that
    /// if it is still set.
    /// </summary>
    public void AttractByFood(FoodFishEntity foodFish, TransFishEntity transfish, GoldFishEntity goldFish)
    {
        if (foodFish!= null)
        {
            curChaseFood = foodFish;
        }
        else if (goldFish != null)
        {
            curChaseFood = goldFish;
        }
        else if (transfish != null)
        {
            curChaseFood = transfish;
        }

        ToEatFood();
    }

    /// <summary>
    /// Wander loop that chains itself through onComplete. A leg's duration is distance / 0.25, so 2
    /// units take 8 s, after a random 0 to defaultDelay second wait.
    /// </summary>
    public void OnRandomMoveComplete(float defaultDelay = 2f)
    {
        if (isDead)
        {
            return;
        }

        ClearRunningTw();
        animator.SetBool("slow", true);
        // z is fixed at 0, so the distance used for the duration stays in the plane.
        Vector3 pos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        var time = Vector3.Distance(pos, transform.position) / constSpeed;
        bool bRight = pos.x > transform.position.x;
        render.flipX = bRight;
        var localMoveTw = transform.DOLocalMove(pos, time).SetDelay(Random.Range(0f, defaultDelay));
        runningTw.Add(localMoveTw);
        localMoveTw.onComplete = () => OnRandomMoveComplete();
    }

    /// <summary>
    /// Flips over in 1 s, then drifts 0.2 units up while fading over 2.5 s. OnFadeComplete runs
    /// when the fade ends.
    /// </summary>
    public void PlayDieAnimation()
    {
        StopHungryAnimation();
        animator.SetBool("die", true);
        BgmMgr.Instance().PlayDieSounds();
        ClearRunningTw();
        // runningTw was just cleared, so the rotation is the only tween moving the fish.
        var rotate = transform.DOLocalRotate(new Vector3(-180, 0, 0), 1f, RotateMode.Fast);
        runningTw.Add(rotate);
        rotate.onComplete = () =>
        {
            Vector3 target = new Vector3(transform.position.x, transform.position.y + 0.2f, 0);
            var move = transform.DOLocalMove(target, 1f);
            runningTw.Add(move);
            var fade = render.DOFade(0f, 2.5f);
            fade.onComplete = OnFadeComplete;
        };
    }

    /// <summary>
    /// Removes the fish, then kills its color tweens and the coin timer, so no pulse or coin drop
    /// outlives it.
    /// </summary>
    public void OnFadeComplete()
    {
        BeRemove();
        KillAllColorTws();
        repeatTimer.Kill(false);
    }

    /// <summary>
    /// Same banding as the gold fish. With full 100 and cost 30, health goes 70 (normal), then 40
    /// and 10 (hungry), then -20 (dead).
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
    /// Re-aims at the prey's current position. If the prey has already been eaten, the chase is
    /// dropped and wandering resumes with no delay. Within 0.1 units, the prey is eaten.
    /// </summary>
    public void UpdateChangeDestination()
    {
        if (curChaseFood.isBeEat == true)
        {
            isAlerted = false;
            OnRandomMoveComplete(0f);
            return;
        }
        
        // Measured in 3D, so any z gap between the fishes counts toward the 0.1 threshold.
        if (Vector3.Distance(curChaseFood.transform.position, transform.position) > .1f)
        {
            ClearRunningTw();
            var pos = curChaseFood.transform.position;
            var time = Vector3.Distance(pos, transform.position) / (constSpeed * 2f);
            bool bRight = pos.x > transform.position.x;
            render.flipX = bRight;
            var localMoveTw = transform.DOLocalMove(pos, time);
            // The countdown starts at 0.1 s and is checked only every fifth frame. Once it has run
            // out, this tween is replaced by one toward the prey's new spot.
            float duration = 0.1f;
            int frame = 0;
            localMoveTw.onUpdate = () =>
            {
                frame++;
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
            // Covers arriving before the next re-aim fires.
            localMoveTw.onComplete = () => UpdateChangeDestination();
            runningTw.Add(localMoveTw);
        }
        else
        {
            isAlerted = false;
            // Set before BeEat, so any other meat fish chasing the same prey sees it on its next
            // check and goes back to wandering.
            curChaseFood.isBeEat = true;
            curChaseFood.BeEat();
            // The gain is the prey's meatAddHealth; for a gold fish it comes from
            // InitGoldFishData.
            AddHealth(curChaseFood.meatAddHealth.Num);
            OnRandomMoveComplete();
        }
    }

    public override void Awake()
    {
    }

    /// <summary>
    /// Loops forever (-1) over 1 s with the world's curve until StopHungryAnimation kills it; the
    /// flag stops DeduceEnergy from stacking copies.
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
    /// Resets the flag so the pulse can restart later, and restores plain white.
    /// </summary>
    public void StopHungryAnimation()
    {
        isHungryAnimating = false;
        KillAllColorTws();
        render.color = Color.white;
    }

    public void KillAllColorTws()
    {
        // Walks backward so removals do not skip entries.
        for (int i = colorTws.Count - 1; i >= 0; i--)
        {
            colorTws[i].Kill(false);
            colorTws.Remove(colorTws[i]);
        }
    }

    /// <summary>
    /// The first wander leg starts at once. Every produceTime seconds, the timer drops coinAmount
    /// coins at the fish's position.
    /// </summary>
    public override void Start()
    {
        render = transform.GetComponent<SpriteRenderer>();
        Vector3 pos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        var time = Vector3.Distance(pos, transform.position) / constSpeed;
        bool bRight = pos.x > transform.position.x;
        render.flipX = bRight;
        var localMoveTw = transform.DOLocalMove(pos, time);
        runningTw.Add(localMoveTw);
        localMoveTw.onComplete = () => OnRandomMoveComplete();
        repeatTimer = Helper.RepeatTimer(produceTime.Num, null, (o) =>
        {
            world.UseCoin(transform.position, coinAmount.Num);
        });
        repeateTimerTw.Add(repeatTimer);
    }

    /// <summary>
    /// First chase leg at twice the wander speed. Missing or already eaten prey leaves the current
    /// movement untouched.
    /// </summary>
    public void ToEatFood()
    {
        if (curChaseFood == null)
        {
            return;
        }

        if (curChaseFood.isBeEat == true)
        {
            return;
        }
        ClearRunningTw();
        animator.SetBool("slow", false);
        var pos = curChaseFood.transform.position;
        var time = Vector3.Distance(pos, transform.position) / (constSpeed * 2f);
        bool bRight = pos.x > transform.position.x;
        render.flipX = bRight;
        var localMoveTw = transform.DOLocalMove(pos, time);
        // After 0.1 s, every frame hands over to UpdateChangeDestination, which replaces this
        // tween.
        float duration = 0.1f;
        localMoveTw.onUpdate = () =>
        {
            duration -= Time.deltaTime;
            if (duration < 0)
            {
                UpdateChangeDestination();
            }
        };
        localMoveTw.onComplete = () => UpdateChangeDestination();
        runningTw.Add(localMoveTw);
    }

    /// <summary>
    /// Called every frame while alive. The hunger gate is checked before any work, so a fed or
    /// already-chasing fish skips the pool scan.
    /// </summary>
    public void FoodAttractFishes()
    {
        if (curHealth.Num >= fullHealth.Num * 0.6f)
        {
            return;
        }
        if (isAlerted)
        {
            return;
        }
        int count = 0;
        tmpRandomList.Clear();
        foreach (var fish in world.fishEntityPool)
        {
            // Random insert position, the end included, shuffles the copy.
            int pos = UnityEngine.Random.Range(0, tmpRandomList.Count + 1);
            tmpRandomList.Insert(pos, fish);
        }

        // Every FoodFishEntity in the shuffle calls AttractByFood. Each call clears the previous
        // chase tween, so the prey left targeted is the last food fish in shuffled order. Any
        // match ends the scan here.
        for (int i = 0; i < tmpRandomList.Count;i++)
        {
            FoodFishEntity fish = tmpRandomList[i] as FoodFishEntity;
            if (fish == null)
            {
                continue;
            }
            isAlerted = true;
            AttractByFood(fish, null, null);
            count++;
        }
        if (count > 0)
        {
            return;
        }
        
        // Reached only when the pool holds no food fish; the same last-match-wins rule applies to
        // gold fish.
        for (int i = 0; i < tmpRandomList.Count;i++)
        {
            GoldFishEntity fish = tmpRandomList[i] as GoldFishEntity;
            if (fish == null)
            {
                continue;
            }

            isAlerted = true;
            AttractByFood(null, null, fish);
            count++;
        }
        if (count > 0)
        {
            return;
        }
        
        // Trans fish are tried last. If none match either, isAlerted stays false and the next
        // frame scans again.
        for (int i = 0; i < tmpRandomList.Count;i++)
        {
            TransFishEntity fish = tmpRandomList[i] as TransFishEntity;
            if (fish == null)
            {
                continue;
            }

            isAlerted = true;
            AttractByFood(null, fish, null);
        }
    }

    /// <summary>
    /// Returns the closest fish by 2D distance. Ties keep list order because OrderBy is stable. An
    /// empty list throws on index 0, and a duplicate entry makes Dictionary.Add throw.
    /// </summary>
    public FishBaseEntity GetNearestFood(List<FishBaseEntity> list)
    {
        Dictionary<FishBaseEntity, float> distDic = new Dictionary<FishBaseEntity, float>();
        for (int i = 0; i < list.Count; i++)
        {
            float dist = Vector2.Distance(list[i].transform.position, transform.position);
            distDic.Add(list[i], dist);
        }

        distDic = distDic.OrderBy(o => o.Value).ToDictionary(p => p.Key, p => p.Value);
        return distDic.Keys.ToList()[0];
    }

    /// <summary>
    /// A dead fish stops ticking. Otherwise it drains health on its interval, then looks for prey.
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
