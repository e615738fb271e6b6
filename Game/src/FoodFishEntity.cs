/*
 * Drives a food fish that swims between random points in a fixed box until isDead is set, and
 * works out from config how much health its meat gives. Start fetches the sprite renderer and
 * starts the first leg, and each finished leg starts the next one. Every leg's tween goes into
 * runningTw after the earlier ones are killed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using DG.Tweening;
using Utils;

public class FoodFishEntity : FishBaseEntity
{
    public FoodFishEntity(World world) : base(world)
    {
    }

    public FoodEntity curChaseFood = null;
    public bool isAlerted = false;
    public DOTweenAnimation hungryAnimation;
    public bool isDead = false;
    public float tmpDeduceDuration;

    private bool isMovingToFood = false;

    private float minX = -4.23f;
    private float maxX = 3.38f;
    private float minY = -0.67f;
    private float maxY = 2.88f;
    public float defaultDeduceDuration = 2f;
    public float alertDistance = 3f;
    private float constSpeed = 0.25f;
    public List<Tweener> colorTws = new List<Tweener>();

    public void InitFoodFishData() {
        // Both values come as strings from the FoodFishPropConfig Lua table under this fish's Id;
        // a missing or non-string entry makes int.Parse throw.
        string baseStr = Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("FoodFishPropConfig", Id.ToString(), "base_meatAddHealth") as string;
        string growStr = Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("FoodFishPropConfig", Id.ToString(), "grow_meatAddHealth") as string;
        int baseMeat = int.Parse(baseStr);
        int growMeat = int.Parse(growStr);
        // With a base of 10, growth of 5 and level 3 the result is 10 + 5 * 3 = 25.
        meatAddHealth.Num = baseMeat + growMeat * curLevel.Num;
    }

    public void OnRandomMoveComplete() {
        if(isDead) {
            return;
        }
        ClearRunningTw();

        animator.SetBool("slow", true);
        Vector3 dest = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), 0);
        // At 0.25 units per second a 2 unit leg lasts 8 seconds, and each leg after the first
        // waits a random 0 to 3 seconds before it starts.
        float dur = (Vector3.Distance(dest, transform.position) / constSpeed);
        bool needFlip = dest.x > transform.position.x;
        render.flipX = needFlip;

        var tw = transform.DOLocalMove(dest, dur);
        float delayTimer = UnityEngine.Random.Range(0, 3f);
        tw.SetDelay(delayTimer);
        runningTw.Add(tw);
        tw.onComplete = () => {
            OnRandomMoveComplete();
        };
    }

    public override void Awake() {
        
    }

    public override void Start()
    {
        ClearRunningTw();
        // render has to be set here before any leg starts, because each leg flips the sprite
        // toward its destination.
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

    public override void Update()
    {
        if (isDead) {
            return;
        }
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
