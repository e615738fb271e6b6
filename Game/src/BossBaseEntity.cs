/*
 * Holds the health, level and tween bookkeeping that boss entities share, and takes a boss out of
 * the world once its health runs out. Subclasses add each tween they start to runningTw or
 * repeateTimerTw, so the clear methods can kill all of them before the GameObject is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using DG.Tweening;

public class BossBaseEntity : BaseMono {
    public FishType type;
    public int Id;
    public Transform transform;
    public GameObject gameObject;
    public SafeInt level = new SafeInt(1);
    public SafeInt liveTime = new SafeInt(1);
    public SafeInt fullHealth = new SafeInt(1000);
    public SafeInt curHealth = new SafeInt(1000);
    public SafeInt attackAmount = new SafeInt(0);
    public Animator animator;
    public SpriteRenderer render;
    public bool isBeEat = false;
    public List<Tweener> runningTw = new List<Tweener>();
    public List<Tweener> repeateTimerTw = new List<Tweener>();
    /// <summary>
    /// Walks the list from the end so removing entries skips none; the list is empty afterwards.
    /// </summary>
    public void ClearRunningTw() {
        for (int i = runningTw.Count - 1; i >= 0; i--) {
            runningTw[i].Kill();
            runningTw[i] = null;
            runningTw.Remove(runningTw[i]);
        }
    }

    public void ClearRunningRepeatTimerTw() {
        for (int i = repeateTimerTw.Count - 1; i >= 0; i--) {
            repeateTimerTw[i].Kill();
            repeateTimerTw[i] = null;
            repeateTimerTw.Remove(repeateTimerTw[i]);
        }
    }

    /// <summary>
    /// Damage of 1000 against the default 1000 health leaves 0, which counts as eaten: the boss
    /// leaves bossEntityPool and its tweens are killed, then its object is destroyed and the death
    /// sound plays.
    /// </summary>
    public void BeEatByHpAmount(int damage) {
        curHealth.Num -= damage;
        if (curHealth.Num <= 0) {
            isBeEat = true;
            world.bossEntityPool.Remove(this);
            ClearRunningTw();
            ClearRunningRepeatTimerTw();
            GameObject.Destroy(gameObject);

            BgmMgr.Instance().PlayBossDieSounds();
        }
    }

    /// <summary>
    /// Ids above 20 start at 4000 health and all others at 1000; fullHealth is not changed here.
    /// </summary>
    public void InitData() {
        if (Id > 20) {
            curHealth.Num = 4000;
            return;
        }
        curHealth.Num = 1000;
    }

    public BossBaseEntity(World world) : base(world) {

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
