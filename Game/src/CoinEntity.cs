/*
 * Moves a pooled coin through its life: it falls to the floor, and a trans fish it passes on the
 * way multiplies its value and sends it up to fall again. Five seconds after landing it either
 * flies to the coin bar and is credited or is parked off screen by DestorySelf, which resets its
 * flags and leaves inUseCoinPool. Its icon is one of 40 child objects chosen from its value, and
 * each tween goes into runningTw and is killed before a new movement starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using DG.Tweening;

public class CoinEntity : BaseMono
{
    public CoinType type;
    public int ID;
    public Transform transform;
    public GameObject gameObject;
    public bool isBePicked = false;
    public bool isCanUse = true;

    public List<Transform> typeList = new List<Transform>();

    List<Tweener> runningTw = new List<Tweener>();
    public SafeInt coinValue = new SafeInt(0);
    public float pickUpDistance = 0.2f;

    public int IsBeTarget = 0;

    public CoinEntity(World world) : base(world) {

    }

    Tweener timerTw;
    Tweener fallTw;
    Tweener flyTw;

    /// <summary>
    /// Looks up the children named coin1 to coin40, so indexes 0 to 39 of typeList match them.
    /// </summary>
    public void InitTypeList() {
        for (int i = 1; i <= 40; i++) {
            typeList.Add(transform.Find("coin" + i));
        }
    }

    /// <summary>
    /// type is 1-based, so type 3 shows only child coin3 and hides the rest.
    /// </summary>
    public void ChangeToType(int type) {
        for (int i = 0; i < typeList.Count; i++) {
            typeList[i].gameObject.SetActive(i == type - 1);
        }
    }

    public void IsHitTransFish() {
        foreach (FishBaseEntity fish in world.fishEntityPool) {
            // Only the first trans fish within pickUpDistance counts; the loop stops there.
            if (fish is TransFishEntity && Vector3.Distance(fish.transform.position, transform.position) < pickUpDistance) {
                TransToOther(fish);
                break;
            }
        }
    }

    public void TransBeginFall() {
        ClearRunningTw();

        float speed = 0.5f;
        // The fall runs linearly at 0.5 units per second down to y -0.2; from y 1.8 that takes 2.0
        // / 0.5 = 4 seconds.
        float dur = Mathf.Abs(transform.position.y + 0.2f) / speed;
        var tw = transform.DOLocalMoveY(-0.2f, dur);
        long startime = Helper.GetTimeStamp();
        tw.SetEase(Ease.Linear);
        runningTw.Add(tw);
        tw.onComplete = () => {
            
            long endTime = Helper.GetTimeStamp();
            long subData = endTime - startime;
            // Five seconds after landing the coin flies to the bar when world.isAutoPick is set
            // and is parked off screen otherwise.
            timerTw = Helper.DoTweenTimer(5f, null, (obj) => {
                if (world.isAutoPick) {
                    CoinFlyToBar();
                }
                else {
                    DestorySelf();
                }
            }, null);
            runningTw.Add(timerTw);

        };
    }

    public void TransToOther(FishBaseEntity fish) {
        var transFish = fish as TransFishEntity;

        // The value is scaled by coinTimeAmount in tenths and floored: 50 coins through a
        // coinTimeAmount of 15 become 75.
        coinValue.Num = Mathf.FloorToInt(coinValue.Num * transFish.coinTimeAmount.Num / 10f);
        ChangeIconByCoinValue();

        ClearRunningTw();

        Vector3 dest = new Vector3(transform.position.x, 1.8f);
        var tw = transform.DOLocalMove(dest, 1.5f);
        tw.onComplete = () => {
            TransBeginFall();
        };
        runningTw.Add(tw);
    }

    public void DestorySelf() {
        // Parking at (999, 999) takes the coin out of view; the flags and the target counter go
        // back to their start values.
        transform.position = new Vector3(999, 999, 0);
        isCanUse = true;
        isBePicked = false;
        IsBeTarget = 0;
        world.inUseCoinPool.Remove(this);
        ClearRunningTw();
    }

    public void CoinFlyToBar() {
        ClearRunningTw();
        isBePicked = true;

        BgmMgr.Instance().PlayPickupSounds();

        Vector3 dest = new Vector3(-2.91f, 2.753f, 0);
        var tw = transform.DOLocalMove(dest, 1f);
        runningTw.Add(tw);
        flyTw = tw;
        tw.onComplete = () => {
            DestorySelf();
            // DestorySelf leaves coinValue as it is, so the full value is still credited after it
            // runs.
            world.AddPoolCoin(coinValue.Num);
        };
    }

    public void ChangeIconByCoinValue() {
        // Every 25 points of value moves the icon up by one: a value of 60 gives 60 / 25 floored
        // to 2, plus 1, so coin3.
        int typeIdx = Mathf.FloorToInt(coinValue.Num / 25f) + 1;
        ChangeToType(typeIdx);
    }

    public void StarFall(Vector3 startPos) {
        ClearRunningTw();

        ChangeIconByCoinValue();

        transform.position = startPos;
        float speed = 0.5f;
        float dur = Mathf.Abs(startPos.y + 0.2f) / speed;
        var tw = transform.DOLocalMoveY(-0.2f, dur);
        tw.SetEase(Ease.Linear);
        int frameCnt = 0;
        // The trans fish check runs only on every 10th frame of this fall; the second fall in
        // TransBeginFall makes no such check, so a coin is converted at most once.
        tw.onUpdate = () => {
            frameCnt++;
            if(frameCnt % 10 == 0) {
                frameCnt = 0;
                IsHitTransFish();
            }
        };
        runningTw.Add(tw);
        tw.onComplete = () => {
            timerTw = Helper.DoTweenTimer(5f, null, (obj) => {
                if (world.isAutoPick) {
                    CoinFlyToBar();
                }
                else {
                    DestorySelf();
                }
            }, null);
            runningTw.Add(timerTw);
        };
    }

    public void ClearRunningTw() {
        for (int i = runningTw.Count - 1; i >= 0; i--) {
            runningTw[i].Kill();
            runningTw[i] = null;
            runningTw.Remove(runningTw[i]);
        }
    }

    public override void Awake() {
        
    }

    public override void FixedUpdate() {

    }

    public override void OnDestory() {

    }

    public override void OnDisable() {

    }

    public override void OnEnable() {

    }

    public override void Start() {

    }

    public override void Update() {

    }
}
