/*
 * Drives a boss fish that wanders at random inside a fixed box and hunts fish from the world's
 * fish pool. Update calls FoodAttractBoss every frame, and the isAlerted flag stops it from
 * choosing while a chase, or the wander leg after a bite, is running. ToEatFood starts a chase and
 * UpdateChangeDestination keeps it on the moving target, bites once within 0.1 units and goes back
 * to wandering. Each movement tween goes into runningTw after the previous ones are killed, and
 * isDead stops new wandering and choosing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using DG.Tweening;

public class BossFishEntity : BossBaseEntity
{
    public BossFishEntity(World world) : base(world)
    {
    }

    public FishBaseEntity curChaseFood = null;
    public bool isAlerted = false;
    public DOTweenAnimation hungryAnimation;
    private bool isHungryAnimating = false;
    public bool isDead = false;
    public float tmpDeduceDuration;
    
    private bool isMovingToFood = false;

    /// <summary>
    /// Bounds of the box that random wander destinations are drawn from.
    /// </summary>
    private float minX = -4.23f;
    private float maxX = 3.38f;
    private float minY = -0.67f;
    private float maxY = 2.88f;
    public float defaultDeduceDuration = 2f;
    public float alertDistance = 1f;
    /// <summary>
    /// Wander speed in units per second; chases move at twice this.
    /// </summary>
    private float constSpeed = 0.3f;
    private float eatDuration = 1.5f;
    public List<Tweener> colorTws = new List<Tweener>();

    public Tweener repeatTimer;

    /// <summary>
    /// Reused buffer for the shuffled copy of the fish pool.
    /// </summary>
    private List<FishBaseEntity> tmpRandomList = new List<FishBaseEntity>();

    public void AttractByFood(FishBaseEntity fish) {
        curChaseFood = fish;
        ToEatFood();
    }

    /// <summary>
    /// A leg's duration is distance over constSpeed, so a 1.5 unit leg lasts 5 seconds; it starts
    /// after a random delay between 0 and defaultDelay, and a defaultDelay of 0 starts it at once.
    /// </summary>
    public void OnRandomMoveComplete(float defaultDelay = 2f) {
        if (isDead) {
            return;
        }
        ClearRunningTw();

        animator.SetBool("slow", true);
        Vector3 dest = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), 0);
        float dur = (Vector3.Distance(dest, transform.position) / constSpeed);
        // The sprite is flipped when the destination lies to the right.
        bool needFlip = dest.x > transform.position.x;
        render.flipX = needFlip;

        var tw = transform.DOLocalMove(dest, dur);
        float delayTimer = UnityEngine.Random.Range(0, defaultDelay);
        tw.SetDelay(delayTimer);

        runningTw.Add(tw);
        // A finished leg lets Update pick a target again.
        tw.onComplete = () => {
            isAlerted = false;
            OnRandomMoveComplete();
        };
    }

    /// <summary>
    /// Setting isDead first stops OnRandomMoveComplete and FoodAttractBoss from starting anything
    /// new while the boss turns over in 1 second, then rises 0.2 units and fades out over 2.5
    /// seconds.
    /// </summary>
    public void PlayDieAnimation() {
        isDead = true;
        animator.SetBool("die", true);
        ClearRunningTw();

        var tw = transform.DOLocalRotate(new Vector3(-180, 0, 0), 1f);
        runningTw.Add(tw);
        tw.onComplete = () => {
            Vector3 dest = new Vector3(transform.position.x, transform.position.y + 0.2f, 0);
            var tw1 = transform.DOLocalMove(dest, 1);
            runningTw.Add(tw1);
            var tw2 = render.DOFade(0, 2.5f);
            tw2.onComplete = OnFadeComplete;
        };
    }

    /// <summary>
    /// Runs when the fade ends: the boss leaves bossEntityPool and its tweens and repeatTimer are
    /// killed before the object is destroyed.
    /// </summary>
    public void OnFadeComplete() {
        world.bossEntityPool.Remove(this);
        ClearRunningTw();
        repeatTimer.Kill();
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// When the target is gone or already eaten, the boss goes back to wandering with no delay.
    /// </summary>
    public void UpdateChangeDestination() {
        if (curChaseFood == null || curChaseFood.gameObject == null || curChaseFood.transform == null || curChaseFood.isBeEat) {
            isAlerted = false;
            curChaseFood = null;
            OnRandomMoveComplete(0f);
            return;
        }
        // A target farther than 0.1 units gets a new tween toward its current position; a gap of
        // 1.2 units takes 2 seconds at the doubled speed of 0.6.
        if (Vector3.Distance(curChaseFood.transform.position, transform.position) > 0.1f) {
            ClearRunningTw();

            Vector3 dest = curChaseFood.transform.position;
            float dur = (Vector3.Distance(dest, transform.position) / (constSpeed * 2));

            bool needFlip = dest.x > transform.position.x;
            render.flipX = needFlip;

            var tw = transform.DOLocalMove(dest, dur);
            float duration = 0.5f;
            // Every 0.5 seconds the chase re-aims by calling this method again, which replaces
            // this tween, or gives up if the target has been eaten meanwhile.
            tw.onUpdate = () => {
                duration -= Time.deltaTime;
                if (duration < 0f) {
                    if (curChaseFood.isBeEat) {
                        isAlerted = false;
                        OnRandomMoveComplete(0f);
                        return;
                    } else {
                        UpdateChangeDestination();
                    }
                    duration = 0.5f;
                }
            };
            tw.onComplete = () => {
                UpdateChangeDestination();
            };
            
            runningTw.Add(tw);
        } else {
            // Within reach, the target is flagged as eaten only once its curBeAttackTimeLeft has
            // run out, and it takes attackAmount damage either way.
            if(curChaseFood.curBeAttackTimeLeft.Num <= 0) {
                curChaseFood.isBeEat = true;
            }
           curChaseFood.BeEatByBoss(attackAmount.Num);
            
            // The int overload of Range excludes 100, so the eat sound plays with a chance of 1 in
            // 99.
            var bgmRandom = UnityEngine.Random.Range(1, 100);
            if (bgmRandom == 1) {
                BgmMgr.Instance().PlayEatSounds();
            }
            // isAlerted stays set until the wander leg that resumes after up to 2 seconds is over;
            // then Update picks a target again.
            OnRandomMoveComplete(2f);
        }
    }

    public override void Awake() {

    }

    public override void Start()
    {
        // render is fetched here, before the first wander leg, which unlike later legs starts with
        // no delay.
        render = transform.GetComponent<SpriteRenderer>();
        Vector3 dest = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), 0);
        float dur = (Vector3.Distance(dest, transform.position) / constSpeed);
        bool needFlip = dest.x > transform.position.x;
        render.flipX = needFlip;

        var tw = transform.DOLocalMove(dest, dur);
        runningTw.Add(tw);
        tw.onComplete = () => {
            OnRandomMoveComplete();
        };
    }

    /// <summary>
    /// Starts a chase and switches the animation to fast. A missing or eaten target only clears
    /// curChaseFood and isAlerted.
    /// </summary>
    public void ToEatFood() {
        if (curChaseFood == null || curChaseFood.gameObject == null || curChaseFood.transform == null || curChaseFood.isBeEat) {
            isAlerted = false;
            curChaseFood = null;
            return;
        }
        ClearRunningTw();
        animator.SetBool("slow", false);
        Vector3 dest = curChaseFood.transform.position;
        float dur = (Vector3.Distance(dest, transform.position) / (constSpeed * 2));

        bool needFlip = dest.x > transform.position.x;
        render.flipX = needFlip;

        var tw = transform.DOLocalMove(dest, dur);
        // This countdown is never reset, so once 0.1 seconds pass each update hands the chase to
        // UpdateChangeDestination, which takes it over with its own tween.
        float duration = 0.1f;
        tw.onUpdate = () => {
            duration -= Time.deltaTime;
            if (duration < 0f) {
                UpdateChangeDestination();
            }
        };
        tw.onComplete = () => {
            UpdateChangeDestination();
        };
        runningTw.Add(tw);
    }

    /// <summary>
    /// Does nothing while isAlerted is set or once the boss is dying. It keeps chasing a current
    /// target that still has health. Otherwise it shuffles the fish pool and prefers gold fish,
    /// then trans fish, then food fish.
    /// </summary>
    public void FoodAttractBoss() {

        if (isAlerted || isDead) {
            return;
        }
        if (curChaseFood != null && curChaseFood.curHealth.Num > 0) {
            isAlerted = true;
            AttractByFood(curChaseFood);
            return;
        }

        int couterFish = 0;

        tmpRandomList.Clear();
        // Inserting each fish at a random index of the growing list, its end included, gives a
        // shuffled copy, so fish of the same type are chosen in random order.
        foreach(var item in world.fishEntityPool) {
            int idx = UnityEngine.Random.Range(0, tmpRandomList.Count + 1);
            tmpRandomList.Insert(idx, item);
        }
        if (couterFish > 0) {
            return;
        }
        // Every gold fish in the list is passed to AttractByFood in turn, and each call restarts
        // the chase, so the last gold fish in shuffled order ends up as curChaseFood.
        for (int i = 0; i < tmpRandomList.Count; i++) {
            GoldFishEntity goldFish = tmpRandomList[i] as GoldFishEntity;
            if (goldFish != null) {
                isAlerted = true;
                AttractByFood(goldFish);
                couterFish++;
            }
        }
        if (couterFish > 0) {
            return;
        }
        for (int i = 0; i < tmpRandomList.Count; i++) {
            TransFishEntity transFish = tmpRandomList[i] as TransFishEntity;
            if (transFish != null) {
                isAlerted = true;
                AttractByFood(transFish);
                couterFish++;
            }
        }
        if (couterFish > 0) {
            return;
        }
        for (int i = 0; i < tmpRandomList.Count; i++) {
            TransFishEntity transFish = tmpRandomList[i] as TransFishEntity;
            if (transFish != null) {
                isAlerted = true;
                AttractByFood(transFish);
                couterFish++;
            }
        }
        if (couterFish > 0) {
            return;
        }
        for (int i = 0; i < tmpRandomList.Count; i++) {
            FoodFishEntity foodFish = tmpRandomList[i] as FoodFishEntity;
            if (foodFish != null) {
                isAlerted = true;
                AttractByFood(foodFish);
            }
        }
    }


    public override void Update()
    {
        // Runs every frame; the isAlerted and isDead checks make most calls return at once.
        FoodAttractBoss();
    }

    public override void FixedUpdate() {

    }

    public override void OnDestory() {

    }

    public override void OnDisable() {

    }

    public override void OnEnable() {

    }

}
