/*
 * A pet that wanders at random and, on a repeating timer, drops food of a configured index at its
 * current position. Start fetches the renderer and starts the first wander leg; each finished leg
 * chains to OnRandomMoveComplete until isDead is set. Start also starts a RepeatTimer whose period
 * is read once from produceTime. InitConfigData fills both produceTime and foodIdx, and it has to
 * run before Start for the timer to use the configured interval. Level thresholds and production
 * values come from the CreateFoodPetPropConfig table, keyed by Id.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class CreateFoodPetEntity : PetBaseEntity
{
    public FoodEntity curChaseFood;
    public bool isAlerted;
    public DOTweenAnimation hungryAnimation;
    public bool isDead;
    public List<Tweener> colorTws = new List<Tweener>();
    public float defaultDeduceDuration = 2f;
    public float alertDistance = 3f;
    public float tmpDeduceDuration;
    private bool isMovingToFood;
    private float minX = -4.23f;
    private float maxX = 3.38f;
    private float minY = -0.67f;
    private float maxY = 2.88f;
    float constSpeed = 0.25f;

    public SafeInt fullHealth = new SafeInt(100);       //满血血量 20191022
    public SafeInt curHealth = new SafeInt(100);        //当前血量 20191022
    public SafeInt reducePerSecond = new SafeInt(1);    //每秒掉落的血量 20191022
    public SafeInt coinTime = new SafeInt(0);           //当前产下的吸引的金币的时间，不是宠物增长时间。20200111
    public SafeInt energyForMeatFish = new SafeInt(100);//肉食吃掉需要消耗的产下能量总条的多少 20191028
    /// <summary>
    /// Passed unchanged to World.UseFoodByIdx each time the timer fires. It starts at 1 until
    /// InitConfigData overwrites it.
    /// </summary>
    public SafeInt foodIdx = new SafeInt(1);            //产生的食物的level 20201023


    public CreateFoodPetEntity(World world) : base(world)
    {
    }

    /// <summary>
    /// Level n needs base_time + grow_time * n^3, for n from 1 to 10. Example: base_time 10 and
    /// grow_time 2 give level 4 = 10 + 2 * 64 = 138.
    /// </summary>
    public void InitExp()
    {
        string exp1Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("CreateFoodPetPropConfig", Id.ToString(), "base_time");
        string exp2Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("CreateFoodPetPropConfig", Id.ToString(), "grow_time");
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
        InitLevel();
    }

    /// <summary>
    /// The interval is base_producetime - grow_producetime * curLevel. Example: 30 - 2 * 5 = 20 at
    /// level 5. The value is not clamped, so a large level gives zero or less. A missing foodidx
    /// entry makes int.Parse throw.
    /// </summary>
    public void InitConfigData()
    {
        string produceTime1Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("CreateFoodPetPropConfig", Id.ToString(), "base_producetime");
        string produceTime2Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("CreateFoodPetPropConfig", Id.ToString(), "grow_producetime");
        var base_time = int.Parse(produceTime1Str);
        var grow_time = int.Parse(produceTime2Str);

        string foodIdxStr = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("CreateFoodPetPropConfig", Id.ToString(), "foodidx");
        foodIdx.Num = int.Parse(foodIdxStr);

        produceTime.Num = base_time - grow_time * curLevel.Num;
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
        // Clears the tweens in runningTw so the new leg is added after them.
        ClearRunningTw();
        animator.SetBool("slow", true);
        Vector3 v = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), 0);

        var distance = Vector3.Distance(v, transform.position);
        // Distance divided by a fixed speed. Example: 2 units at 0.25 units per second take 8 s.
        float consttime = distance / constSpeed;

        Tweener runningTweener;
        bool isRight = v.x > transform.position.x;
        render.flipX = isRight;

        runningTweener = transform.DOLocalMove(v, consttime, false);

        // A random pause of 0 to 3 s before each leg.
        var delayTime = UnityEngine.Random.Range(0f, 3f);
        runningTweener.SetDelay(delayTime);

        runningTw.Add(runningTweener);

        // Each finished leg starts the next, so wandering continues until isDead is set.
        runningTweener.onComplete = () =>
        {
            OnRandomMoveComplete();
        };
    }



    public override void Awake()
    {
    }

    public override void Start()
    {
        // The renderer is needed before any leg, because each leg sets render.flipX.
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

        // The period is read once here. The timer is kept in repeateTimerTw with the pet's other
        // repeat timers.
        var timer = Helper.RepeatTimer(produceTime.Num, null, o =>
        {
            CreateFood();
        }, null, null, null);

        repeateTimerTw.Add(timer);
    }

    public void CreateFood()
    {
        // Food appears at the pet's position at the moment the timer fires.
        world.UseFoodByIdx(transform.position, foodIdx.Num);
    }

    public override void Update()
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
}
