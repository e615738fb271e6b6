/*
 * Drives a fish that wanders, gets hungry, chases food and dies. Start and OnRandomMoveComplete
 * chain tweens to random points inside minX to maxX and minY to maxY at constSpeed; each new move
 * first clears runningTw, so one movement tween is active at a time. Update advances the base
 * level timer, calls DeduceEnergy every defaultDeduceDuration seconds and scans
 * world.inUseFoodPool each frame. A fish below 60% health chases the nearest pellet at double
 * speed, retargeting through UpdateChangeDestination until it is within 0.1 units, then eats it
 * and resumes wandering. InitExp sets curLevel, so it has to run before InitTransFishData for the
 * stats to match the fish's level.
 */
using KBEngine;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;

public class TransFishEntity : FishBaseEntity
{
    public FoodEntity curChaseFood;
    /// <summary>
    /// True while the fish is chasing a pellet. It blocks AttractByFood from switching targets and
    /// is cleared when the chase ends.
    /// </summary>
    public bool isAlerted;
    public DOTweenAnimation hungryAnimation;
    public bool isDead;
    public SafeInt energyForMeatFish = new SafeInt(100);
    public List<Tweener> colorTws = new List<Tweener>();
    public float defaultDeduceDuration = 2;
    public float alertDistance = 3.0f;
    /// <summary>
    /// Countdown to the next health deduction. It starts at 0, so the first deduction happens on
    /// the first Update.
    /// </summary>
    public float tmpDeduceDuration;
    public Tweener repeatTimer;

    private bool isHungryAnimating;
    private bool isMovingToFood;



    /// <summary>
    /// Random targets are drawn inside these bounds and passed to DOLocalMove, so they are local
    /// coordinates.
    /// </summary>
    private float minX = -4.23f;
    private float maxX = 3.38f;
    private float minY = -0.67f;
    private float maxY = 2.88f;
    /// <summary>
    /// Wandering speed in units per second; chases use twice this value.
    /// </summary>
    private float constSpeed = 0.25f;


    public TransFishEntity(World world) : base(world)
    {
    }

    /// <summary>
    /// Thresholds follow base_time + grow_time × n³. For example, base 60 and grow 10 give
    /// level2Exp 140, level3Exp 330 and level10Exp 10060. int.Parse throws if a config value is not
    /// an integer.
    /// </summary>
    public void InitExp()
    {
        var base_time = (string)Utils.Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("TransFishPropConfig", Id.ToString(), "base_time");
        var grow_time = (string)Utils.Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("TransFishPropConfig", Id.ToString(), "grow_time");
        var baseExp = int.Parse(base_time);
        var grow = int.Parse(grow_time);

        level1Exp.Num = baseExp + grow * 1;
        level2Exp.Num = baseExp + grow * 8;
        level3Exp.Num = baseExp + grow * 27;
        level4Exp.Num = baseExp + grow * 64;
        level5Exp.Num = baseExp + grow * 125;
        level6Exp.Num = baseExp + grow * 216;
        level7Exp.Num = baseExp + grow * 343;
        level8Exp.Num = baseExp + grow * 512;
        level9Exp.Num = baseExp + grow * 729;
        level10Exp.Num = baseExp + grow * 1000;
        // Recomputes curLevel and scale from the new thresholds.
        InitLevel();
    }

    /// <summary>
    /// Each stat is base + grow × curLevel; for example, base_hp 100 and grow_hp 20 at level 3 give
    /// fullHealth 160. curHealth is refilled to full.
    /// </summary>
    public void InitTransFishData()
    {
        var base_hp = (string)Utils.Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("TransFishPropConfig", Id.ToString(), "base_hp");
        var grow_hp = (string)Utils.Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("TransFishPropConfig", Id.ToString(), "grow_hp");
        int hp1 = int.Parse(base_hp);
        int hp2 = int.Parse(grow_hp);
        fullHealth.Num = hp1 + hp2 * curLevel.Num;
        curHealth.Num = fullHealth.Num;



        var base_coinTime = (string)Utils.Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("TransFishPropConfig", Id.ToString(), "base_coinTime");
        var grow_coinTime = (string)Utils.Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("TransFishPropConfig", Id.ToString(), "grow_coinTime");
        int coinTime1 = int.Parse(base_coinTime);
        int coinTime2 = int.Parse(grow_coinTime);
        coinTimeAmount.Num = coinTime1 + coinTime2 * curLevel.Num;


        var base_cost = (string)Utils.Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("TransFishPropConfig", Id.ToString(), "base_cost");
        var grow_cost = (string)Utils.Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("TransFishPropConfig", Id.ToString(), "grow_cost");
        int cost1 = int.Parse(base_cost);
        int cost2 = int.Parse(grow_cost);
        costHealth.Num = cost1 + cost2 * curLevel.Num;


        var base_meatAddHealth = (string)Utils.Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("TransFishPropConfig", Id.ToString(), "base_meatAddHealth");
        var grow_meatAddHealth = (string)Utils.Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("TransFishPropConfig", Id.ToString(), "grow_meatAddHealth");
        int meatAddHealth1 = int.Parse(base_meatAddHealth);
        int meatAddHealth2 = int.Parse(grow_meatAddHealth);
        meatAddHealth.Num = meatAddHealth1 + meatAddHealth2 * curLevel.Num;

    }

    public void AttractByFood(FoodEntity food)
    {
        // The fish ignores food while its health is at least 60% of full, for example 96 or more
        // out of 160.
        if (curHealth.Num >= fullHealth.Num * 0.6f)
        {
            return;
        }
        if (isAlerted == true)
        {
            return;
        }
        isAlerted = true;
        curChaseFood = food;
        ToEatFood();
    }




    /// <summary>
    /// Picks a random target and sets the tween duration to distance / constSpeed, so 2 units take
    /// 8 s. It first waits a random 0 to defaultDelay seconds. Its onComplete calls this method
    /// again with the default 2 s, so wandering continues until isDead stops the chain.
    /// </summary>
    public void OnRandomMoveComplete(float defaultDelay = 2f)
    {
        if (isDead)
        {
            return;
        }

        ClearRunningTw();
        animator.SetBool("slow", true);
        Vector3 targetPos = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), 0);
        float distance = Vector3.Distance(targetPos, transform.position);
        float moveDuration = distance / (constSpeed);
        // flipX is set when the target lies to the right of the fish.
        bool isFlip = targetPos.x > transform.position.x;
        render.flipX = isFlip;

        Tweener runTw = transform.DOLocalMove(targetPos, moveDuration);
        float delayTime = UnityEngine.Random.Range(0, defaultDelay);
        runTw.SetDelay(delayTime);
        runningTw.Add(runTw);
        runTw.onComplete = () => OnRandomMoveComplete();

    }

    /// <summary>
    /// Rotates the fish upside down over 1 s. It then drifts the fish up by 0.2 while fading alpha
    /// to 0 over 2.5 s, and the fade's completion removes the fish.
    /// </summary>
    public void PlayDieAnimation()
    {
        StopHungryAnimation();
        animator.SetBool("die", true);

        Utils.Singleton<BgmMgr>.Instance().PlayDieSounds();

        ClearRunningTw();
        Tweener tw = transform.DOLocalRotate(new Vector3(-180, 0, 0), 1.0f);
        runningTw.Add(tw);
        tw.onComplete = () =>
        {
            var targetPos = new Vector3(transform.position.x, transform.position.y + 0.2f, 0);
            Tweener runTw = transform.DOLocalMove(targetPos, 1.0f);
            runningTw.Add(runTw);

            render.DOFade(0, 2.5f).onComplete = OnFadeComplete;
        };
    }

    public void OnFadeComplete()
    {
        BeRemove();
        KillAllColorTws();
    }



    /// <summary>
    /// Subtracts costHealth, then handles three cases. At or below 0, the fish dies once.
    /// Otherwise, at or below 60%, the hungry tint starts unless it is already running. Above 60%,
    /// the tint stops. For example, with full 100 and cost 5, 62 becomes 57 and starts the tint,
    /// while 3 becomes -2 and kills the fish.
    /// </summary>
    public void DeduceEnergy()
    {

        curHealth.Num -= costHealth.Num;
        if (curHealth.Num <= fullHealth.Num * 0.6f)
        {
            if (curHealth.Num <= 0)
            {
                if (!isDead)
                {
                    isDead = true;
                    StopHungryAnimation();
                    PlayDieAnimation();
                    return;
                }
            }
            if (!isDead)
            {
                if (isHungryAnimating == false)
                {
                    PlayHungryAnimation();
                    return;
                }
            }
        }
        else
        {
            StopHungryAnimation();
            return;
        }

    }

    /// <summary>
    /// Scratch list for FoodAttractFishes, cleared and refilled on each call.
    /// </summary>
    private List<FoodEntity> tmpFood = new List<FoodEntity>();
    public override void Awake()
    {
    }




    /// <summary>
    /// Loops forever (SetLoops -1) toward a pale yellow, shaped by world.fishHungryAnimatonCurve.
    /// isHungryAnimating keeps DeduceEnergy from stacking a second loop.
    /// </summary>
    public void PlayHungryAnimation()
    {
        Color c = new Color(0.95f, 0.89f, 0.6f, 1.0f);
        Tweener tw1 = render.DOColor(c, 1.0f);
        tw1.SetLoops(-1);
        tw1.SetEase(world.fishHungryAnimatonCurve);
        colorTws.Add(tw1);
        isHungryAnimating = true;
    }

    public void StopHungryAnimation()
    {
        isHungryAnimating = false;
        KillAllColorTws();
        // Killing the tween leaves the colour wherever it stopped, so the colour is reset to white
        // here.
        render.color = Color.white;
    }


    public void KillAllColorTws()
    {
        for (int i = colorTws.Count - 1; i >= 0; i--)
        {
            colorTws[i].Kill();
            colorTws.Remove(colorTws[i]);
        }
    }

    public override void Start()
    {
        // render is only looked up here, so any method that uses it needs Start to have run first.
        render = transform.GetComponent<SpriteRenderer>();

        // Unlike the later wandering moves, the first move has no delay.
        Vector3 targetPos = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), 0);
        float distance = Vector3.Distance(targetPos, transform.position);
        float moveDuration = distance / constSpeed ;
        bool isFlip = targetPos.x > transform.position.x;
        render.flipX = isFlip;
        Tweener runTw = transform.DOLocalMove(targetPos, moveDuration);
        runningTw.Add(runTw);
        runTw.onComplete = () => OnRandomMoveComplete(2f);
    }


    /// <summary>
    /// Chases at twice constSpeed. After 0.1 s of tweening, each frame calls
    /// UpdateChangeDestination, which replaces this tween with one aimed at the food's current
    /// position.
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
        Vector3 targetPos = curChaseFood.transform.position;
        float distance = Vector3.Distance(targetPos, transform.position);
        float moveDuration = distance / (constSpeed * 2);
        bool isFlip = targetPos.x > transform.position.x;
        render.flipX = isFlip;
        Tweener runTw = transform.DOLocalMove(targetPos, moveDuration);
        float duration = 0.1f;
        runTw.onUpdate = () =>
        {
            duration -= Time.deltaTime;
            if (duration < 0)
            {
                UpdateChangeDestination();
            }
        };
        runTw.onComplete = () => UpdateChangeDestination();
        runningTw.Add(runTw);
    }


    public void UpdateChangeDestination()
    {
        // If another fish has already eaten the food, the chase ends and wandering resumes with no
        // delay.
        if (curChaseFood.isBeEat == true)
        {
            isAlerted = false;
            OnRandomMoveComplete(0);
            return;
        }


        // If the fish is farther than 0.1 units from the food, a new tween starts toward the
        // food's current position; if it is closer, the fish eats.
        if (Vector3.Distance(curChaseFood.transform.position, transform.position) > 0.1f)
        {
            ClearRunningTw();
            Vector3 targetPos = curChaseFood.transform.position;
            float distance = Vector3.Distance(targetPos, transform.position);
            float moveDuration = distance / (constSpeed * 2);
            bool isFlip = targetPos.x > transform.position.x;
            render.flipX = isFlip;
            Tweener runTw = transform.DOLocalMove(targetPos, moveDuration);
            float duration = 0.1f;
            int frame = 0;
            runTw.onUpdate = () =>
           {
               ++frame;
               duration -= Time.deltaTime;
               // In this tween, the eaten check and the 0.1 s retarget run only on every fifth
               // frame.
               if (frame % 5 == 0)
               {
                   if (curChaseFood.isBeEat == true)
                   {
                       isAlerted = false;
                       OnRandomMoveComplete(0);
                   }

                   else
                   {
                       if (duration < 0)
                       {
                           UpdateChangeDestination();
                       }
                   }
               }

           };
            runTw.onComplete = () =>
           {
               UpdateChangeDestination();
           };
            runningTw.Add(runTw);
        }
        else
        {
            isAlerted = false;
            // BeEatByFish raises this fish's health through IncreaseEnergy, capped at fullHealth.
            curChaseFood.BeEatByFish(this);
            OnRandomMoveComplete(2.0f);
        }
    }


    /// <summary>
    /// Considers pellets within alertDistance in 2D whose isBeTargeted is at most 3. It offers the
    /// nearest one to AttractByFood, which decides whether to chase it.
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
            if (world.inUseFoodPool[i] != null && Vector2.Distance(world.inUseFoodPool[i].transform.position, transform.position) < alertDistance)
            {
                if (world.inUseFoodPool[i].isBeTargeted <= 3)
                {
                    tmpFood.Add(world.inUseFoodPool[i]);
                }
            }
        }


        if (tmpFood.Count == 0)
        {
            return;
        }
        AttractByFood(GetNearestFood(tmpFood));
        return;
    }

    /// <summary>
    /// Sorts by 2D distance in ascending order and returns the first key. The list must be
    /// non-empty and must not contain the same pellet twice, since Dictionary.Add throws on a
    /// duplicate key.
    /// </summary>
    public FoodEntity GetNearestFood(List<FoodEntity> list)
    {

        Dictionary<FoodEntity, float> foodDisList = new Dictionary<FoodEntity, float>();
        for (int i = 0; i < list.Count; i++)
        {
            float dis = Vector2.Distance(list[i].transform.position, transform.position);
            foodDisList.Add(list[i], dis);
        }
        var dicSortList = from objDic in foodDisList orderby objDic.Value select objDic;

        foodDisList = dicSortList.ToDictionary(o => o.Key, p => p.Value);

        return foodDisList.Keys.ToList()[0];
    }

    public override void Update()
    {
        // A dead fish skips everything, including the base level timer, while its die animation
        // plays.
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
