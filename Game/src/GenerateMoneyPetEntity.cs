/*
 * Wandering pet that produces coins on a repeating timer. InitExp reads level thresholds from
 * CreateMoneyPetPropConfig and calls InitLevel. InitConfigData then derives coinAmount and
 * produceTime from curLevel, so it has to follow InitExp. Start fetches the sprite renderer,
 * starts the first wander leg and builds the repeat timer from whatever produceTime holds at that
 * moment. Each finished leg calls OnRandomMoveComplete, which picks the next random target, so
 * wandering loops through tween callbacks until isDead is set.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using Utils;

/// <summary>
/// Pet that wanders and drops coins worth coinAmount at a fixed interval.
/// </summary>
public class GenerateMoneyPetEntity : PetBaseEntity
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
    /// <summary>
    /// Wander targets are drawn uniformly from this rectangle, and DOLocalMove treats them as
    /// coordinates in the parent's local space.
    /// </summary>
    private float minX = -4.23f;
    private float maxX = 3.38f;
    private float minY = -0.67f;
    private float maxY = 2.88f;
    /// <summary>
    /// Wander speed in units per second: each leg lasts distance / constSpeed, so a 1-unit leg
    /// takes 4 seconds.
    /// </summary>
    float constSpeed = 0.25f;

    public GenerateMoneyPetEntity(World world) : base(world)
    {
    }

    public void InitExp()
    {
        // Both values are looked up as strings by this pet's Id, and int.Parse throws if an entry
        // is null or not a whole number.
        string exp1Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("CreateMoneyPetPropConfig", Id.ToString(), "base_time");
        string exp2Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("CreateMoneyPetPropConfig", Id.ToString(), "grow_time");
        var base_time = int.Parse(exp1Str);
        var grow_time = int.Parse(exp2Str);
        // Level thresholds follow base_time + grow_time * level cubed.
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

    public void InitConfigData()
    {
        string bonusNum1Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("CreateMoneyPetPropConfig", Id.ToString(), "base_coin");
        string bonusNum2Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("CreateMoneyPetPropConfig", Id.ToString(), "grow_coin");
        var base_coin = int.Parse(bonusNum1Str);
        var grow_coin = int.Parse(bonusNum2Str);

        // Coin value rises linearly: base 10, grow 5 at level 2 gives 20.
        coinAmount.Num = base_coin + grow_coin * curLevel.Num;

        string produceTime1Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("CreateMoneyPetPropConfig", Id.ToString(), "base_producetime");
        string produceTime2Str = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("CreateMoneyPetPropConfig", Id.ToString(), "grow_producetime");
        var base_time = int.Parse(produceTime1Str);
        var grow_time = int.Parse(produceTime2Str);
        // Interval falls linearly with level, the same formula as the other producer pets.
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
        ClearRunningTw();
        animator.SetBool("slow", true);
        Vector3 v = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), 0);

        var distance = Vector3.Distance(v, transform.position);
        float consttime = distance / constSpeed;

        Tweener runningTweener;
        // flipX is true only when the target lies strictly to the right; an equal x leaves it
        // false.
        bool isRight = v.x > transform.position.x;
        render.flipX = isRight;

        runningTweener = transform.DOLocalMove(v, consttime, false);

        // A random pause of up to 3 seconds before each leg.
        var delayTime = UnityEngine.Random.Range(0f, 3f);
        runningTweener.SetDelay(delayTime);

        runningTw.Add(runningTweener);

        // The callback starts the next leg instead of looping, so the chain ends only through the
        // isDead check at the top.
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
        // render is set only here, and OnRandomMoveComplete uses it, so Start has to run before
        // any later leg.
        render = transform.GetComponent<SpriteRenderer>();
        Vector3 v = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), 0);

        Tweener runningTweener;

        var distance = Vector3.Distance(v, transform.position);
        float consttime = distance / constSpeed;

        bool isRight = v.x > transform.position.x;

        render.flipX = isRight;

        // Unlike later legs, the first leg has no random delay and starts at once.
        runningTweener = transform.DOLocalMove(v, consttime, false);

        runningTw.Add(runningTweener);

        runningTweener.onComplete = () =>
        {
            OnRandomMoveComplete();
        };

        // The interval is read once; each tick reads coinAmount afresh, so the value follows later
        // InitConfigData calls while the interval does not.
        var timer = Helper.RepeatTimer(produceTime.Num, null, o =>
        {
            // The position is read on each tick, so coins appear wherever the pet is at that
            // moment.
            world.UseCoin(transform.position, coinAmount.Num);
        }, null, null, null);

        // Kept in repeateTimerTw, so BeRemove stops it with the pet.
        repeateTimerTw.Add(timer);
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
