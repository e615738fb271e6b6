/*
 * Controls one pooled food pellet. StarFall drops it in a straight line to y -0.2 over five
 * seconds, after which OnFallComplete starts a five-second timer that recycles it. A fish eats it
 * through BeEatByFish, which uses isBeEat to stop a second feeding, raises the fish's health by
 * addHealth and recycles the pellet. DestorySelf returns the pellet to its idle state by moving it
 * away, hiding it and removing it from world.inUseFoodPool.
 */
using UnityEngine;
using KBEngine;
using System.Collections.Generic;
using DG.Tweening;

public class FoodEntity : BaseMono
{
    public bool isBeEat;
    public Transform transform;
    public GameObject gameObject;
    public bool isCanUse;
    public int isBeTargeted;
    public Animator animator;
    public DOTweenAnimation animation;
    public SafeInt addHealth = new SafeInt(10);
    public SafeInt costMoney = new SafeInt(5);

    List<Tweener> runningTw = new List<Tweener>();

    public List<Transform> typeList = new List<Transform>();


    public FoodEntity(World world) : base(world)
    {
    }



    /// <summary>
    /// Collects the child transforms named food1 to food13 in order, so index 0 holds food1. Each
    /// call appends another 13 entries.
    /// </summary>
    public void InitTypeList()
    {
        for (int i = 1; i <= 13; i++)
        {
            typeList.Add(transform.Find("food" + i));
        }
    }

    public void ClearRunningTw()
    {
        for (int i = runningTw.Count - 1; i >= 0; i--)
        {
            runningTw[i].Kill();
            runningTw[i] = null;
            runningTw.Remove(runningTw[i]);
        }
    }


    public void DestorySelf()
    {
        isCanUse = true;
        isBeTargeted = 0;
        // Besides being deactivated, the pellet is moved to a fixed distant position.
        transform.position = new Vector3(999, 999, 0f);
        gameObject.SetActive(false);
        world.inUseFoodPool.Remove(this);
        if (animation != null)
        {
            animation.DOPause();
        }
        if (animator != null)
        {
            animator.enabled = false;
        }
    }

    public void BeEatByFish(FishBaseEntity fish)
    {
        if (isBeEat == true)
        {
            return;
        }
        isBeEat = true;
        Utils.Singleton<BgmMgr>.Instance().PlayEatSounds();
        fish.IncreaseEnergy(addHealth.Num);
        DestorySelf();
    }

    /// <summary>
    /// type is 1-based: type 3 shows typeList[2] and hides the rest. A value outside 1 to the list
    /// count hides every entry.
    /// </summary>
    public void ChangeToType(int type)
    {
        for (int i = 0; i < typeList.Count; i++)
        {
            typeList[i].gameObject.SetActive(i == (type - 1));
        }
    }


    public void StarFall(Vector3 pos)
    {
        // Killing earlier tweens stops a previous fall or expiry timer from recycling the pellet
        // partway through this fall.
        ClearRunningTw();

        if (animation != null)
        {
            animation.DOPlay();
        }
        if (animator != null)
        {
            animator.enabled = true;
        }

        // Only x is taken from pos; y is fixed, and the move runs in local space.
        Vector3 targetPos = new Vector3(pos.x, -0.2f, 0);
        Tweener runTw = transform.DOLocalMove(targetPos, 5f);
        runTw.SetEase(Ease.Linear);
        runningTw.Add(runTw);
        runTw.onComplete = () => OnFallComplete();
    }

    public void OnFallComplete()
    {
        Tweener tw = Helper.DoTweenTimer(5f, null, (object obj) =>
        {
            isBeEat = true;
            DestorySelf();
        }, null, null);
        runningTw.Add(tw);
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

    }
}
