/*
 * A pet that wanders and, each frame, looks for a coin within alertDistance that no pet has
 * targeted yet. It chases that coin at double wander speed and, within 0.1 units, sends it to the
 * bar with CoinFlyToBar before going back to wandering. CoinAttractFishes finds the coin.
 * AttractByCoin marks it with IsBeTarget and sets isAlerted. ToPickUpCoin starts the chase, and
 * UpdateChangeDestination keeps re-aiming at the coin's current position. The chase is dropped
 * when the coin is already picked or its x is above 998.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class PickUpPetEntity : PetBaseEntity
{
    /// <summary>
    /// Coin being chased. UpdateChangeDestination reads it without a null check.
    /// </summary>
    public CoinEntity curChaseCoin;
    public bool isAlerted;
    public DOTweenAnimation hungryAnimation;
    public bool isDead;
    public List<Tweener> colorTws = new List<Tweener>();
    public float defaultDeduceDuration = 2f;
    /// <summary>
    /// Coins must be strictly closer than 1 unit to attract this pet.
    /// </summary>
    public float alertDistance = 1f;
    public float tmpDeduceDuration;
    private bool isMovingToFood;
    private float minX = -4.23f;
    private float maxX = 3.38f;
    private float minY = -0.67f;
    private float maxY = 2.88f;
    float constSpeed = 0.25f;

    public SafeInt fullHealth = new SafeInt(100); //满血血量 20191022
    public SafeInt curHealth = new SafeInt(100); //当前血量 20191022
    public SafeInt reducePerSecond = new SafeInt(1); //每秒掉落的血量 20191022
    public SafeInt coinTime = new SafeInt(0); //当前产下的吸引的金币的时间，不是宠物增长时间。20200111
    public SafeInt energyForMeatFish = new SafeInt(100); //肉食吃掉需要消耗的产下能量总条的多少 20191028


    public PickUpPetEntity(World world) : base(world)
    {
    }



    /// <summary>
    /// 金币吸引宠物
    /// </summary>
    public void AttractByCoin(CoinEntity coin)
    {
        // A pet already chasing ignores other coins.
        if (isAlerted)
        {
            return;
        }

        isAlerted = true;

        curChaseCoin = coin;

        // CoinAttractFishes only considers coins whose IsBeTarget is 0, so after this increment
        // other pets of this type skip the coin.
        coin.IsBeTarget++; //这样如果一个金币预备就会同时吸引多种类小鱼，一旦被吸过去，则提前设计isbepicked属性。20191022

        ToPickUpCoin();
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
        // The wander target is random inside the rectangle, moved to at constSpeed.
        Vector3 v = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), 0);

        var distance = Vector3.Distance(v, transform.position);
        float consttime = distance / constSpeed;


        Tweener runningTweener;

        bool isRight = v.x > transform.position.x;
        render.flipX = isRight;

        runningTweener = transform.DOLocalMove(v, consttime, false);

        // A shorter pause, 0 to 1 s, than the other wandering pets use.
        var delayTime = UnityEngine.Random.Range(0f, 1f);
        runningTweener.SetDelay(delayTime);

        runningTw.Add(runningTweener);

        runningTweener.onComplete = () =>
        {
            OnRandomMoveComplete();
        };
    }


    /// <summary>
    /// 更新边游边吃的目的地
    /// </summary>
    public void UpdateChangeDestination()
    {
        // A coin picked by anything else ends the chase, and isAlerted is cleared so Update can
        // find another coin.
        if (this.curChaseCoin.isBePicked == true)
        {
            isAlerted = false;
            ClearRunningTw();
            OnRandomMoveComplete();
            return;
        }

        //随着时间的演变会穿透金币到最右边，所以需要处理一下即使走到了最右边也给吃
        if (Vector3.Distance(curChaseCoin.transform.position, transform.position) > 0.1f)
        {
            ClearRunningTw();
            var v = curChaseCoin.transform.position;


            var distance = Vector3.Distance(v, transform.position);
            float consttime = distance / (constSpeed * 2);
            Tweener runningTweener;

            bool isRight = v.x > transform.position.x;
            render.flipX = isRight;
            runningTweener = transform.DOLocalMove(v, consttime, false);

            // After 0.1 s the chase re-aims, but the check only runs on every 25th frame. At 60
            // fps the first check falls on frame 25, about 0.42 s in, and by then duration is
            // already below zero.
            float duration = 0.1f;
            int frame = 0;
            runningTweener.onUpdate = () =>
            {

                frame++;
                duration -= Time.deltaTime;
                if (frame % 25 == 0)
                {
                    if (curChaseCoin.isBePicked == true)
                    {
                        isAlerted = false;
                        OnRandomMoveComplete();
                        return;
                    }
                    // A coin whose x is above 998 is no longer chased.
                    if (curChaseCoin.transform.position.x > 998)
                    {

                        isAlerted = false;
                        OnRandomMoveComplete();
                        return;
                    }

                    //当移动的时候时刻检查是否到达
                    if (duration < 0)
                    {
                        UpdateChangeDestination();
                    }


                }

            };
            runningTweener.onComplete = () =>
            {
                UpdateChangeDestination();
            };

            runningTw.Add(runningTweener);

        }
        else
        {
            // isAlerted is cleared before the coin flies off, so the next Update can attract the
            // pet to another coin.
            isAlerted = false;
            curChaseCoin.CoinFlyToBar();
            OnRandomMoveComplete();
        }
    }

    public override void Awake()
    {
    }


    public override void Start()
    {
        // The renderer is fetched first, because every movement method sets render.flipX.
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
    /// 走向金币
    /// </summary>
    public void ToPickUpCoin()
    {
        if (curChaseCoin == null)
        {
            return;
        }
        // A coin already picked is not chased, and the current wander tween is kept; the pet may
        // be attracted by another coin.
        if (curChaseCoin.isBePicked == true)
        {
            isAlerted = false;
            return;
        }
        ClearRunningTw();
        // Switches the animator out of the slow wandering state for the chase.
        animator.SetBool("slow", false);
        Vector3 v = curChaseCoin.transform.position;


        var distance = Vector3.Distance(v, transform.position);
        float consttime = distance / (constSpeed * 2);


        Tweener runningTweener;
        bool isRight = v.x > transform.position.x;
        render.flipX = isRight;
        runningTweener = transform.DOLocalMove(v, consttime, false);

        // After 0.1 s of this first tween, UpdateChangeDestination takes over re-aiming.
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
    /// 金币吸引宠物
    /// </summary>
    public void CoinAttractFishes()
    {
        // With no coins in use there is nothing to scan.
        if (world.inUseCoinPool.Count == 0)
        {
            return;
        }

        // Scans in pool order and takes the first coin that passes all three checks; null entries
        // are skipped.
        for (int i = 0; i < world.inUseCoinPool.Count; i++)
        {
            if (world.inUseCoinPool[i] != null)
            {
                if (Vector3.Distance(world.inUseCoinPool[i].transform.position, transform.position) < alertDistance)
                {
                    if (world.inUseCoinPool[i].IsBeTarget == 0)
                    {
                        AttractByCoin(world.inUseCoinPool[i]);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// This runs every frame, but AttractByCoin does nothing while isAlerted is set.
    /// </summary>
    public override void Update()
    {
        CoinAttractFishes();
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
