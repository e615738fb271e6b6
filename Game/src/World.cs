/*
 * Runs a fish scene: it keeps lists of fish, pets and bosses built from prefabs under Resources,
 * plus pools of food and coin objects made in advance and handed out by taking the first free
 * entry. Start publishes the singleton, builds the player entity, fills the food and coin pools
 * one object per frame through coroutines, and starts two repeating timers. Buying food and
 * AddPoolCoin change the cached avatar's coin balance at once and record the same change in
 * addCoinPool, which SynchronizePlayerData sends to the server and then zeroes. Update ticks every
 * fish, pet, boss and the player entity once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils;
using LitJson;
using DG.Tweening;
using KBEngine;

public class World : MonoBehaviour
{
    /// <summary>
    /// Every food object made by createFood; entries are reused, and isCanUse marks the ones
    /// UseFood may hand out.
    /// </summary>
    [HideInInspector]
    public List<FoodEntity> foodEntityPool = new List<FoodEntity>();

    /// <summary>
    /// Food handed out by UseFood or UseFoodByIdx.
    /// </summary>
    [HideInInspector]
    public List<FoodEntity> inUseFoodPool = new List<FoodEntity>();

    /// <summary>
    /// Coins handed out by UseCoin; CheckHitCoin searches only this list.
    /// </summary>
    [HideInInspector]
    public List<CoinEntity> inUseCoinPool = new List<CoinEntity>();

    /// <summary>
    /// Fish of all kinds created here; its Count after each add sets the new fish's sorting order,
    /// and GetFoodFishCount scans it for the baby cap.
    /// </summary>
    [HideInInspector]
    public List<FishBaseEntity> fishEntityPool = new List<FishBaseEntity>();

    [HideInInspector]
    public List<PetBaseEntity> petEntityPool = new List<PetBaseEntity>();

    /// <summary>
    /// CheckHitBoss scans this list for targets.
    /// </summary>
    [HideInInspector]
    public List<BossBaseEntity> bossEntityPool = new List<BossBaseEntity>();

    /// <summary>
    /// All 101 coin objects made by createCoin, free or not.
    /// </summary>
    [HideInInspector]
    public List<CoinEntity> coinEntityPool = new List<CoinEntity>();

    /// <summary>
    /// Built by CreatePlayerEntity; Update ticks it only when it is not null.
    /// </summary>
    [HideInInspector]
    public PlayerEntity playerEntity;

    public Transform fishRoot;

    public Transform foodRoot;

    public Transform coinRoot;

    public Camera uiCamera;

    public AnimationCurve fishHungryAnimatonCurve;

    /// <summary>
    /// Set to 20 in Start; CreateBabyFoodFish refuses once the food-fish count reaches it.
    /// </summary>
    public SafeInt babyFoodFishLimit;

    /// <summary>
    /// Spawn box for randomly placed fish, pets and bosses: x from minX to maxX, y from minY to
    /// maxY, z at 0.
    /// </summary>
    private float minX = -4.23f;

    private float maxX = 3.38f;

    private float minY = -0.67f;

    private float maxY = 2.88f;

    /// <summary>
    /// UseCoin ignores drop positions with y below this value.
    /// </summary>
    public float minFallBottom = -0.2f;

    /// <summary>
    /// Sorting-order bases: an entity's order is its list's Count after adding plus the base, so
    /// bosses (-99 upward) draw over pets (-499 upward), which draw over fish (-1999 upward), while
    /// fish stay under 1500 and pets under 400.
    /// </summary>
    private int bossLayer = -100;

    private int petLayer = -500;

    private int fishLayer = -2000;

    /// <summary>
    /// Player entity from KBEngine, fetched lazily by the methods that need it; it stays null until
    /// the engine returns a player.
    /// </summary>
    private Avatar avatar;

    /// <summary>
    /// Net coin change not yet sent: AddPoolCoin adds, food purchases subtract, and
    /// SynchronizePlayerData sends the total and resets it to 0.
    /// </summary>
    public SafeInt addCoinPool;

    public Tween SynchronizeRepeatTimer;

    public Tween SaveFishLiveTime;

    /// <summary>
    /// Assigned in Start, not Awake, so it is null for any code that runs before this object's
    /// Start.
    /// </summary>
    public static World instance;

    public bool isAutoPick = true;

    public bool isAutoFeed = true;

    /// <summary>
    /// These defaults are replaced in Awake by the saved PlayerPrefs values, which fall back to the
    /// same numbers.
    /// </summary>
    public int curUseFood = 1;

    public int curSelectFirstFishId = 3;

    public int curSelectSecondFishId = 29;

    public int curGunLv = 1;

    public GameObject gun;

    public Animation gunAnimation;

    /// <summary>
    /// Tweens started by ShootBoss; ClearRunningGunTw kills them before the next shot.
    /// </summary>
    public List<Tween> gunTw = new List<Tween>();

    /// <summary>
    /// Children named "1" to "12" of gun, so index 0 holds child "1".
    /// </summary>
    public List<Transform> gunList = new List<Transform>();

    private float tmpDeduceDuration;

    private void Awake()
    {
        // Runs in Awake so the saved selections are loaded before Start or any other Start reads
        // them.
        ReadLocalTopBarSelection();
    }


    public void ClearRunningGunTw()
    {
        // Walks backwards so removing an entry never shifts one not yet visited.
        for (int i = gunTw.Count - 1; i >= 0; i--)
        {
       
            // Kill(false) stops the tween without jumping it to its end state.
            gunTw[i].Kill(false);
            gunTw[i] = null;
            // With the slot just set to null, Remove(null) deletes the first null entry, which is
            // this slot when no earlier entry is null.
            gunTw.Remove(gunTw[i]);
            
        }
    }

    private void Start()
    {
        // Set first so code called from the rest of Start can reach World.instance.
        instance = this;
        BgmMgr.Instance().PlayBgMusic();
        babyFoodFishLimit = new SafeInt(20);
        addCoinPool = new SafeInt(0);
        InitWorld();
        // Repeating timers (15f and 60f) drive SynchronizePlayerData and SynchronizeFishData; both
        // callbacks ignore their argument.
        this.SynchronizeRepeatTimer = Helper.RepeatTimer(15f, null, SynchronizePlayerData);
        this.SaveFishLiveTime = Helper.RepeatTimer(60f, null, SynchronizeFishData);

        // Transform.Find returns null for a missing name, so the gun object needs all twelve
        // children for SetGunLayerIdx to work.
        for (int i = 1; i <= 12; i++)
        {
            gunList.Add(gun.transform.Find(i.ToString()));
        }
    }
    
    

    public void SetGunLayerIdx(int idx)
    {
        // Shows only entry idx and hides the rest: idx 2 shows child "3", and an idx outside 0 to
        // 11 hides all twelve.
        for (int i = 0; i < 12; i++)
        {
            gunList[i].gameObject.SetActive(i == idx);
        }
    }

    public void ShootBoss(Vector3 pos)
    {
        // Kills the previous shot's shrink tween so it cannot keep scaling the gun after it is
        // moved.
        ClearRunningGunTw();
        if (avatar == null)
        {
            avatar = (Avatar) KBEngine.KBEngineApp.app.player();
        }

        // With no player yet, the shot shows nothing and deals no damage.
        if (avatar == null)
        {
            return;
        }

        // The gun level is the 0-based index, so level 0 shows child "1".
        SetGunLayerIdx(avatar.gunLevel.Num);
        gun.transform.position = pos;
        // Starts at half scale and shrinks to zero over 0.1 seconds at a linear rate; the tween is
        // stored so the next shot can kill it.
        gun.transform.localScale = new Vector3(0.5f, 0.5f, 0);

        Tween tw1 = gun.transform.DOScale(0, 0.1f);
        tw1.SetEase(Ease.Linear);
        gunTw.Add(tw1);

        BgmMgr.Instance().PlayHitSounds();
        // Damage is applied to the first boss within 0.3 units of the shot point, if any.
        CheckHitBoss(pos);
    }
    

    public void ReadLocalTopBarSelection()
    {
        this.curSelectFirstFishId =  PlayerPrefs.GetInt("FirstSelectFish", 3);
        this.curSelectSecondFishId = PlayerPrefs.GetInt("SecondSelectFishId", 29);
        this.curUseFood = PlayerPrefs.GetInt("SelectFoodId",1);
    }


    public void InitAutoFeed()
    {
        // Builds the player's auto-feed interval from the saved amount and the fish count.
        float autoFeedAmount = PlayerPrefs.GetFloat("AutoFeedAmount", 0);
        
        Debug.LogError("autoFeedAmount == "+autoFeedAmount);
        // Example: amount 0.5 with 10 fish gives round(0.5 * 10 * 12) = 60, so defaultDeltaTime
        // becomes 60 / 60 = 1.
        int cosePerMin = Mathf.RoundToInt(autoFeedAmount * World.instance.fishEntityPool.Count * 12);
        
        Debug.LogError("cosePerMin == "+cosePerMin);
        // When the amount is 0 or there are no fish, cosePerMin is 0 and the float division yields
        // positive infinity.
        playerEntity.defaultDeltaTime = 60f / cosePerMin;
        Debug.LogError("defaultDeltaTime == "+ playerEntity.defaultDeltaTime);
    }

    /// <summary>
    /// Linear search returning the first fish whose uuid matches, or null when none does.
    /// </summary>
    public FishBaseEntity GetFishByUuid(uint uuid)
    {
        for (int i = 0; i < fishEntityPool.Count; i++)
        {
            if (fishEntityPool[i].uuid == uuid)
            {
                return fishEntityPool[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Same first-match search over the pet list.
    /// </summary>
    public PetBaseEntity GetPetByUuid(uint uuid)
    {
        for (int i = 0; i < petEntityPool.Count; i++)
        {
            if (petEntityPool[i].uuid == uuid)
            {
                return petEntityPool[i];
            }
        }

        return null;
    }

    public void SynchronizeFishData(object obj)
    {
        // Hands both the fish and pet lists to Helper.ConvertJsonToSave; the timer argument is
        // ignored.
        Helper.ConvertJsonToSave(fishEntityPool, petEntityPool);
    }

    public void AddPoolCoin(int coinValue)
    {
        // Values above 75000 are dropped without changing the balance or the pending total.
        if (coinValue > 75000)
        {
            return;
        }
        
        
        // The change goes both into the pending server total and straight into the local balance,
        // then UpdateCoinText carries the new balance.
        addCoinPool.Num += coinValue;
        if (avatar == null)
        {
            avatar = (Avatar) KBEngine.KBEngineApp.app.player();
        }

        avatar.myCoin.Num += (ulong) coinValue;

        KBEngine.Event.fireOut("UpdateCoinText", avatar.myCoin.Num.ToString());
    }

    public void SynchronizePlayerData(object obj)
    {
        if (avatar == null)
        {
            avatar = (Avatar)KBEngine.KBEngineApp.app.player();
        }
        // Sends the whole pending change, then zeroes it, so each timer tick reports only what
        // changed since the last send.
        avatar.baseEntityCall.CS_reqUpdateCoin(addCoinPool.Num);
        addCoinPool.Num = 0;
    }

    public void InitWorld()
    {
      
        // The player entity exists at once, but both pools fill over later frames: 31 frames for
        // food and 101 for coins.
        CreatePlayerEntity();
      
        InitFoodPool(1);
        InitCoinPool();
    }

    public void CreateBossWave()
    {
        // The player's level caps the wave: Random.Range with ints excludes its upper end, so
        // level 2 gives 1 to 3 bosses.
        int bossMax = avatar.myLv.Num;
        int[] bossId = { 16, 61, 63, 64 };

        // Picks one of the four boss ids, and every boss in this wave uses that same id.
        int randomInt = Random.Range(0, 4);
        int randomCount = Random.Range(1, bossMax + 2);

        for (int i = 0; i < randomCount; i++)
        {
            CreateBossFish(bossId[randomInt]);
        }
    }
    

    public void CreatePlayerEntity()
    {
        // The local shadows the field and is copied into it before its camera is set.
        PlayerEntity playerEntity = new PlayerEntity(this);
        this.playerEntity = playerEntity;

        playerEntity.camera = uiCamera;
    }
    
    public IEnumerator createCoin(GameObject go)
    {
        // i runs 0 to 100, making 101 coins, one per frame, each parked at (999, 999) and tagged
        // with its index as ID.
        for (int i = 0; i <= 100; i++)
        {
            GameObject coinObj = GameObject.Instantiate(go);

            CoinEntity coin = new CoinEntity(this);
            coin.gameObject = coinObj;
            coin.transform = coinObj.transform;
            coinObj.transform.parent = coinRoot.transform;
            coinObj.transform.position = new Vector3(999, 999, 0);
            coin.ID = i;
            coin.InitTypeList();
            coinEntityPool.Add(coin);
         

            yield return null;
        }
    }

    private void InitCoinPool()
    {
        GameObject coinPrefab = Resources.Load("Coin/coin") as GameObject;
        StartCoroutine(createCoin(coinPrefab));
    }

    public void UseCoin(Vector3 pos, int value)
    {
        // A drop point below minFallBottom creates no coin.
        if (pos.y < minFallBottom)
        {
            return;
        }
        
        // Takes the first free coin; when all 101 are in use, the call does nothing.
        for (int i = 0; i < coinEntityPool.Count; i++)
        {
            if (coinEntityPool[i].isCanUse)
            {
                coinEntityPool[i].isCanUse = false;
          
                coinEntityPool[i].transform.position = pos;
                coinEntityPool[i].coinValue.Num = value;
                coinEntityPool[i].StarFall(pos);

                inUseCoinPool.Add(coinEntityPool[i]);
                return;
            }
        }
    }

    public bool CheckHitCoin(Vector3 hitpos)
    {

        // Distance is measured in x and y only; the first in-use coin within 0.3 units flies to
        // the bar and the search stops there.
        for (int i = 0; i < inUseCoinPool.Count; i++)
        {
            if (Vector2.Distance(inUseCoinPool[i].transform.position, hitpos) <= 0.3f)
            {
                inUseCoinPool[i].CoinFlyToBar();

                return true;
            }
        }



        return false;
    }

    
    
    /// <summary>
    /// 对boss造成伤害
    /// </summary>
    public bool CheckHitBoss(Vector3 hitpos)
    {
        // Damage is (gunLevel + 1) * 80, so level 0 deals 80 and level 3 deals 320, and only the
        // first boss within 0.3 units is hit.
        for (int i = 0; i < bossEntityPool.Count; i++)
        {
            if (Vector2.Distance(bossEntityPool[i].transform.position, hitpos) <= 0.3f)
            {
                BgmMgr.Instance().PlayFightSounds2();
                bossEntityPool[i].BeEatByHpAmount((avatar.gunLevel.Num + 1) * 80);
                return true;
            }
        }
        
        return false;
    }

    public IEnumerator createFood(GameObject go)
    {
        // Makes 31 food objects, one per frame, each hidden, parked off to the side and marked
        // free.
        for (int i = 0; i <= 30; ++i)
        {
            GameObject foodObj = GameObject.Instantiate(go);

            FoodEntity food = new FoodEntity(this);
            food.gameObject = foodObj;
            food.animator = foodObj.GetComponent<Animator>();
            food.animation = foodObj.GetComponent<DOTweenAnimation>();
            food.transform = foodObj.transform;
            foodObj.transform.parent = foodRoot.transform;
            foodObj.transform.position = new Vector3(999, 999, 0);
            food.isCanUse = true;
            foodObj.SetActive(false);
            foodEntityPool.Add(food);

            // Indexing by i reaches the food just added only while the list started empty.
            foodEntityPool[i].InitTypeList();

            yield return null;
        }


        // Once the pool is full, every entry is set to type 1.
        SetTmpFoodData(1);
    }


    
   
    
    public void ChangeSingleFoodData(FoodEntity food, int type)
    {
         // Reads the health value and cost for this food type from the FoodPropConfig table;
         // int.Parse throws if either is missing or not a number.
         string foodValue = (string) Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("FoodPropConfig", ""+type+"", "foodvalue");
         string foodCost = (string) Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("FoodPropConfig", ""+type+"", "foodcost");
         
         int foodV = int.Parse(foodValue);
         int foodC = int.Parse(foodCost);
         
         food.ChangeToType(type);
         food.addHealth.Num = foodV;
         food.costMoney.Num = foodC;
    }
    
    public void SetTmpFoodData(int type)
    {
        string foodValue = (string) Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("FoodPropConfig", ""+type+"", "foodvalue");
        string foodCost = (string) Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("FoodPropConfig", ""+type+"", "foodcost");
        
        int foodV = int.Parse(foodValue);
        int foodC = int.Parse(foodCost);

        // Applies the type's values to every food entry, including ones already dropped.
        for (int i = 0; i < foodEntityPool.Count; i++)
        {
            foodEntityPool[i].ChangeToType(type);
            foodEntityPool[i].addHealth.Num = foodV;
            foodEntityPool[i].costMoney.Num = foodC;
        }
    }
    
    
    private void InitFoodPool(int id)
    {
        GameObject foodPrefab = Resources.Load("Food/food") as GameObject;
        StartCoroutine(createFood(foodPrefab));
    }

    public void UseFood(Vector3 pos)
    {
        // Rebuilds pos with z set to 0.
        pos = new Vector3(pos.x, pos.y);
        // Only the first free food entry is considered; every path through it returns or breaks,
        // and with no free entry nothing happens.
        for (int i = 0; i < foodEntityPool.Count; i++)
        {
            if (foodEntityPool[i].isCanUse)
            {
                if (avatar == null)
                {
                    avatar = (Avatar)KBEngine.KBEngineApp.app.player();
                }

                if (avatar == null)
                {
                    break;
                }
                
                // Applies the current food type first so the cost check uses the selected type's
                // price.
                ChangeSingleFoodData(foodEntityPool[i],curUseFood);
                // The balance must be strictly greater than the cost: with 50 coins and a cost of
                // 50 the purchase is refused.
                if (avatar.myCoin.Num > (ulong)foodEntityPool[i].costMoney.Num)
                {
                    foodEntityPool[i].isBeEat = false;
                    foodEntityPool[i].isCanUse = false;
                    foodEntityPool[i].gameObject.SetActive(true);
                    foodEntityPool[i].transform.position = pos;

                    foodEntityPool[i].StarFall(pos);
                    // The cost comes off the local balance and also off the pending server total,
                    // which can go below zero.
                    avatar.myCoin.Num -= (ulong)foodEntityPool[i].costMoney.Num;
                    addCoinPool.Num -= foodEntityPool[i].costMoney.Num;

                    KBEngine.Event.fireOut("UpdateCoinText", avatar.myCoin.Num.ToString());
                    inUseFoodPool.Add(foodEntityPool[i]);
                    return;
                }
                else
                {
                    Debug.LogError("金币不足");
                    // On too few coins a message box is shown with OnClickWatchAd as a callback.
                    Helper.ShowMessageBox("", "金币不足是否前往观看视频领取10000补助金币?", null, this.OnClickWatchAd, null, null);
                    return;
                }
            }
        }
    }
    
    
      
    private void OnClickWatchAd(object obj)
    {
        // Only writes a log line.
        Debug.LogError("观看视频");
    }

    /// <summary>
    /// Same as UseFood, but with the food type given by idx; when coins are short it just stops,
    /// with no message box.
    /// </summary>
    public void UseFoodByIdx(Vector3 pos, int idx)
    {
        pos = new Vector3(pos.x, pos.y);
        for (int i = 0; i < foodEntityPool.Count; i++)
        {
            if (foodEntityPool[i].isCanUse)
            {
                if (avatar == null)
                {
                    avatar = (Avatar) KBEngine.KBEngineApp.app.player();
                }

                if (avatar == null)
                {
                    break;
                }

                ChangeSingleFoodData(foodEntityPool[i], idx);
                if (avatar.myCoin.Num > (ulong) foodEntityPool[i].costMoney.Num)
                {
                    foodEntityPool[i].isBeEat = false;
                    foodEntityPool[i].isCanUse = false;
                    foodEntityPool[i].gameObject.SetActive(true);
                    foodEntityPool[i].transform.position = pos;

                    foodEntityPool[i].StarFall(pos);
                    avatar.myCoin.Num -= (ulong) foodEntityPool[i].costMoney.Num;
                    addCoinPool.Num -= foodEntityPool[i].costMoney.Num;

                    KBEngine.Event.fireOut("UpdateCoinText", avatar.myCoin.Num.ToString());
                    inUseFoodPool.Add(foodEntityPool[i]);
                    return;
                }

                break;
            }
        }
    }
    
    public FishBaseEntity CreateMeatFish(int id, bool isFirstTime = false, uint serverTime = 0)
    {
        var fishBaseEntity = new MeatFishEntity(this);


        // Loads the prefab at "Fish/fish{id}/fish", so id 3 loads "Fish/fish3/fish"; a missing
        // prefab makes Instantiate throw.
        GameObject go = GameObject.Instantiate(Resources.Load("Fish/fish" + id + "/fish") as GameObject);
        fishBaseEntity.gameObject = go;
        fishBaseEntity.transform = go.transform;
        go.transform.parent = fishRoot.transform;
        fishBaseEntity.hungryAnimation = go.GetComponent<DOTweenAnimation>();
        fishBaseEntity.render = go.GetComponent<SpriteRenderer>();
        Vector3 pos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        fishBaseEntity.transform.position = pos;

        fishBaseEntity.animator = go.GetComponent<Animator>();
        fishBaseEntity.Id = id;
        // A new fish starts at 0 living time; otherwise the time passed in is used.
        fishBaseEntity.livingTime.Num = isFirstTime ? 0 : serverTime;
        fishBaseEntity.InitExp();
        fishBaseEntity.InitMeatFishData();
        

        fishEntityPool.Add(fishBaseEntity);
        Debug.LogError("fishEntityPool.Count == " + fishEntityPool.Count);
        // Example: the fifth fish in the list gets sorting order 5 - 2000 = -1995.
        fishBaseEntity.render.sortingOrder = fishEntityPool.Count + fishLayer;
        // Start runs last, after the components, data and sorting order are set.
        fishBaseEntity.Start();
        return fishBaseEntity;
    }

    public FishBaseEntity CreateFoodFish(int id)
    {
        // Same setup as CreateMeatFish, but with no living time or InitExp, and InitFoodFishData
        // for the data.
        var fishBaseEntity = new FoodFishEntity(this);

        GameObject fishPrefab = Resources.Load("Fish/fish" + id + "/fish") as GameObject;
        Debug.LogError("生产鱼ID== " + id);
        
        GameObject go = GameObject.Instantiate(fishPrefab);
        fishBaseEntity.gameObject = go;
        fishBaseEntity.transform = go.transform;
        go.transform.parent = fishRoot.transform;
        fishBaseEntity.hungryAnimation = go.GetComponent<DOTweenAnimation>();
        fishBaseEntity.render = go.GetComponent<SpriteRenderer>();

        Vector3 pos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        fishBaseEntity.transform.position = pos;

        fishBaseEntity.animator = go.GetComponent<Animator>();
        fishBaseEntity.Id = id;
        fishBaseEntity.InitFoodFishData();

        fishEntityPool.Add(fishBaseEntity);
        Debug.LogError("fishEntityPool.Count == " + fishEntityPool.Count);
        fishBaseEntity.render.sortingOrder = fishEntityPool.Count + fishLayer;
        fishBaseEntity.Start();
        return fishBaseEntity;
    }
    
    

    public int GetFoodFishCount()
    {
        int ret = 0;
        // The is test counts every FoodFishEntity, whether made by CreateFoodFish or
        // CreateBabyFoodFish.
        for (int i = 0; i < fishEntityPool.Count; i++)
        {
            if (fishEntityPool[i] is FoodFishEntity)
            {
                ret ++;
            }
        }

        return ret;
    }

    public FishBaseEntity CreateGoldFish(int id, bool isFirstTime = false, uint serverTime = 0)
    {
        // Same steps as CreateMeatFish, with InitGoldFishData for the type data.
        var goldFishBaseEntity = new GoldFishEntity(this);


        GameObject go = GameObject.Instantiate(Resources.Load("Fish/fish" + id + "/fish") as GameObject);
        goldFishBaseEntity.gameObject = go;
        goldFishBaseEntity.transform = go.transform;
        go.transform.parent = fishRoot.transform;
        goldFishBaseEntity.hungryAnimation = go.GetComponent<DOTweenAnimation>();
        goldFishBaseEntity.render = go.GetComponent<SpriteRenderer>();
        Vector3 pos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        goldFishBaseEntity.transform.position = pos;

        goldFishBaseEntity.animator = go.GetComponent<Animator>();
        goldFishBaseEntity.Id = id;
        goldFishBaseEntity.livingTime.Num = isFirstTime ? 0 : serverTime;
        goldFishBaseEntity.InitExp();
        goldFishBaseEntity.InitGoldFishData();

        fishEntityPool.Add(goldFishBaseEntity);
        Debug.LogError("fishEntityPool.Count == " + fishEntityPool.Count);
        goldFishBaseEntity.render.sortingOrder = fishEntityPool.Count + fishLayer;
        goldFishBaseEntity.Start();
        return goldFishBaseEntity;
    }

    public FishBaseEntity CreateTransFish(int id, bool isFirstTime = false, uint serverTime = 0)
    {
        // Same steps as CreateMeatFish, with InitTransFishData for the type data.
        var transFishEntity = new TransFishEntity(this);


        GameObject go = GameObject.Instantiate(Resources.Load("Fish/fish" + id + "/fish") as GameObject);
        transFishEntity.gameObject = go;
        transFishEntity.transform = go.transform;
        go.transform.parent = fishRoot.transform;
        transFishEntity.hungryAnimation = go.GetComponent<DOTweenAnimation>();
        transFishEntity.render = go.GetComponent<SpriteRenderer>();
        Vector3 pos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        transFishEntity.transform.position = pos;

        transFishEntity.animator = go.GetComponent<Animator>();
        transFishEntity.Id = id;
        transFishEntity.livingTime.Num = isFirstTime ? 0 : serverTime;
        transFishEntity.InitExp();
        transFishEntity.InitTransFishData();

        fishEntityPool.Add(transFishEntity);
        Debug.LogError("fishEntityPool.Count == " + fishEntityPool.Count);
        transFishEntity.render.sortingOrder = fishEntityPool.Count + fishLayer;
        transFishEntity.Start();
        return transFishEntity;
    }

    public void CreateBabyFoodFish(int id, Vector3 pos, bool isFirstTime = false, uint serverTime = 0)
    {
        // With the limit at 20, the twenty-first food fish of any origin is refused.
        if (GetFoodFishCount() >= babyFoodFishLimit.Num)
        {
            return;
        }
        
        
        FoodFishEntity babyFoodFishBaseEntity = new FoodFishEntity(this);


        GameObject go = GameObject.Instantiate(Resources.Load("Fish/fish" + id + "/fish") as GameObject);
        babyFoodFishBaseEntity.gameObject = go;
        babyFoodFishBaseEntity.transform = go.transform;
        go.transform.parent = fishRoot.transform;
        babyFoodFishBaseEntity.hungryAnimation = go.GetComponent<DOTweenAnimation>();
        babyFoodFishBaseEntity.render = go.GetComponent<SpriteRenderer>();
        // Placed at the given point, not in the random spawn box.
        babyFoodFishBaseEntity.transform.position = pos;

        babyFoodFishBaseEntity.animator = go.GetComponent<Animator>();
        babyFoodFishBaseEntity.Id = id;
        babyFoodFishBaseEntity.livingTime.Num = isFirstTime ? 0 : serverTime;

        // Half scale on all three axes.
        go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        fishEntityPool.Add(babyFoodFishBaseEntity);
        babyFoodFishBaseEntity.render.sortingOrder = fishEntityPool.Count + fishLayer;
        babyFoodFishBaseEntity.Start();
    }

    public PetBaseEntity CreateGenerateMoneyPetFish(int id, bool isFirstTime = false, uint serverTime = 0)
    {
        // Goes into the pet list, so its order uses petLayer and the pet count.
        var goldFishBaseEntity = new GenerateMoneyPetEntity(this);


        GameObject go = GameObject.Instantiate(Resources.Load("Fish/fish" + id + "/fish") as GameObject);
        goldFishBaseEntity.gameObject = go;
        goldFishBaseEntity.transform = go.transform;
        go.transform.parent = fishRoot.transform;
        goldFishBaseEntity.hungryAnimation = go.GetComponent<DOTweenAnimation>();
        goldFishBaseEntity.render = go.GetComponent<SpriteRenderer>();
        Vector3 pos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        goldFishBaseEntity.transform.position = pos;

        goldFishBaseEntity.animator = go.GetComponent<Animator>();
        goldFishBaseEntity.Id = id;
        goldFishBaseEntity.livingTime.Num = isFirstTime ? 0 : serverTime;
        goldFishBaseEntity.InitExp();
        goldFishBaseEntity.InitConfigData();

        petEntityPool.Add(goldFishBaseEntity);
        goldFishBaseEntity.render.sortingOrder = petEntityPool.Count + petLayer;
        goldFishBaseEntity.Start();
        return goldFishBaseEntity;
    }

    public PetBaseEntity CreatePickUpPetFish(int id)
    {
        // Unlike the other pets, no living time or InitExp is set here.
        var pickUpPetEntity = new PickUpPetEntity(this);

        GameObject go = GameObject.Instantiate(Resources.Load("Fish/fish"+id+"/fish") as GameObject);
        pickUpPetEntity.gameObject = go;
        pickUpPetEntity.transform = go.transform;
        go.transform.parent = fishRoot.transform;
        pickUpPetEntity.hungryAnimation = go.GetComponent<DOTweenAnimation>();
        pickUpPetEntity.render = go.GetComponent<SpriteRenderer>();

        Vector3 pos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        pickUpPetEntity.transform.position = pos;

        pickUpPetEntity.animator = go.GetComponent<Animator>();
        pickUpPetEntity.Id = id;

        petEntityPool.Add(pickUpPetEntity);
        pickUpPetEntity.render.sortingOrder = petEntityPool.Count + petLayer;
        pickUpPetEntity.Start();
        return pickUpPetEntity;
    }

    public PetBaseEntity CreateFoodPetFish(int id, bool isFirstTime = false, uint serverTime = 0)
    {
        // Same steps as the other pets, with InitConfigData for the data.
        var createFoodPetEntity = new CreateFoodPetEntity(this);


        GameObject go = GameObject.Instantiate(Resources.Load("Fish/fish" + id + "/fish") as GameObject);
        createFoodPetEntity.gameObject = go;
        createFoodPetEntity.transform = go.transform;
        go.transform.parent = fishRoot.transform;
        createFoodPetEntity.hungryAnimation = go.GetComponent<DOTweenAnimation>();
        createFoodPetEntity.render = go.GetComponent<SpriteRenderer>();
        Vector3 pos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        createFoodPetEntity.transform.position = pos;

        createFoodPetEntity.animator = go.GetComponent<Animator>();
        createFoodPetEntity.Id = id;
        Debug.LogError("CreateFoodPetFish ID == " + id);
        createFoodPetEntity.livingTime.Num = isFirstTime ? 0 : serverTime;
        createFoodPetEntity.InitExp();
        createFoodPetEntity.InitConfigData();

        petEntityPool.Add(createFoodPetEntity);
        createFoodPetEntity.render.sortingOrder = petEntityPool.Count + petLayer;
        createFoodPetEntity.Start();
        return createFoodPetEntity;
    }

    public PetBaseEntity CreateBirthFoodPetFish(int id, bool isFirstTime = false, uint serverTime = 0)
    {
        // Same pet steps, but builds a BirthFishPetEntity.
        var createFoodPetEntity = new BirthFishPetEntity(this);


        GameObject go = GameObject.Instantiate(Resources.Load("Fish/fish" + id + "/fish") as GameObject);
        createFoodPetEntity.gameObject = go;
        createFoodPetEntity.transform = go.transform;
        go.transform.parent = fishRoot.transform;
        createFoodPetEntity.hungryAnimation = go.GetComponent<DOTweenAnimation>();
        createFoodPetEntity.render = go.GetComponent<SpriteRenderer>();
        Vector3 pos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        createFoodPetEntity.transform.position = pos;

        createFoodPetEntity.animator = go.GetComponent<Animator>();
        createFoodPetEntity.Id = id;
        createFoodPetEntity.livingTime.Num = isFirstTime ? 0 : serverTime;
        createFoodPetEntity.InitExp();
        createFoodPetEntity.InitConfigData();

        petEntityPool.Add(createFoodPetEntity);
        createFoodPetEntity.render.sortingOrder = petEntityPool.Count + petLayer;
        createFoodPetEntity.Start();
        return createFoodPetEntity;
    }

    public PetBaseEntity CreateAttackBossPetFish(int id, bool isFirstTime = false, uint serverTime = 0)
    {
        // Same pet steps, but builds an AttackEnemyPetEntity.
        var attackEnemyPetEntity = new AttackEnemyPetEntity(this);


        GameObject go = GameObject.Instantiate(Resources.Load("Fish/fish" + id + "/fish") as GameObject);
        attackEnemyPetEntity.gameObject = go;
        attackEnemyPetEntity.transform = go.transform;
        go.transform.parent = fishRoot.transform;
        attackEnemyPetEntity.hungryAnimation = go.GetComponent<DOTweenAnimation>();
        attackEnemyPetEntity.render = go.GetComponent<SpriteRenderer>();
        Vector3 pos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        attackEnemyPetEntity.transform.position = pos;

        attackEnemyPetEntity.animator = go.GetComponent<Animator>();
        attackEnemyPetEntity.Id = id;
        attackEnemyPetEntity.livingTime.Num = isFirstTime ? 0 : serverTime;
        attackEnemyPetEntity.InitExp();
        attackEnemyPetEntity.InitConfigData();

        petEntityPool.Add(attackEnemyPetEntity);
        attackEnemyPetEntity.render.sortingOrder = petEntityPool.Count + petLayer;
        attackEnemyPetEntity.Start();
        return attackEnemyPetEntity;
    }

    public void CreateBossFish(int id)
    {
        BossFishEntity bossFishEntity = new BossFishEntity(this);


        GameObject go = GameObject.Instantiate(Resources.Load("Fish/fish" + id + "/fish") as GameObject);
        bossFishEntity.gameObject = go;
        bossFishEntity.transform = go.transform;
        go.transform.parent = fishRoot.transform;
        bossFishEntity.hungryAnimation = go.GetComponent<DOTweenAnimation>();
        bossFishEntity.render = go.GetComponent<SpriteRenderer>();
        Vector3 pos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        bossFishEntity.transform.position = pos;

        bossFishEntity.animator = go.GetComponent<Animator>();
        bossFishEntity.Id = id;
        // Boss attack comes from the base_attack field of BossPropConfig for this id; int.Parse
        // throws on a missing or non-numeric value.
        string attack = (string) Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("BossPropConfig", ""+id+"", "base_attack");
        bossFishEntity.attackAmount.Num = int.Parse(attack);

        bossEntityPool.Add(bossFishEntity);
        bossFishEntity.render.sortingOrder = bossEntityPool.Count + bossLayer;
        // InitData runs after the sorting order is set and before Start.
        bossFishEntity.InitData();
        bossFishEntity.Start();
    }

    private void Update()
    {
        // Count is read on each pass, so an entity appended during a tick is also ticked in the
        // same frame; the order is fish, pets, bosses, then the player.
        for (int i = 0; i < fishEntityPool.Count; i++)
        {
            fishEntityPool[i].Update();
        }

        for (int i = 0; i < petEntityPool.Count; i++)
        {
            petEntityPool[i].Update();
        }

        for (int i = 0; i < bossEntityPool.Count; i++)
        {
            bossEntityPool[i].Update();
        }

        if (playerEntity != null)
        {
            playerEntity.Update();
        }
    }
}
