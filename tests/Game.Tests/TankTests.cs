/*
 * Runs the tank scene without the start program. The test class is itself the network transport,
 * so each client-to-server call lands in sendCall and is recorded as its decoded name and
 * arguments, while server-to-client calls are injected with callEntity. OpenTank builds the
 * objects World needs, sends the player record and lets start-up settle, then clears the record so
 * each test sees only its own calls. Fish, pets, bosses, food and coins are created through World
 * and checked through its pools, the avatar's values and the recorded calls as the frame loop
 * runs. xUnit makes a new instance for each test, so the constructor and Dispose bracket every
 * test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KBEngine;
using UI.Controller;
using UnityEngine;
using Xunit;

// Jobs 4-11 and 32-34, 37: the tank (World and its entities in the frame loop, the Avatar as player),
// sound, heartbeat, ad and analytics stand-ins, and ITweenPosition.
public class TankTests : IKBTransport, IDisposable
{
    // CS_ calls as "name arg arg".
    readonly List<string> calls = new List<string>();
    Avatar avatar;
    World world;

    public void login(string account, string password, byte[] datas) { }
    public void sendCall(int entityID, byte[] call)
    {
        object[] args;
        // decodeCall splits the raw bytes into the Avatar method name and its arguments, and
        // joining them gives lines such as "CS_removeFish 11" for Sent to match.
        calls.Add(KBEngineApp.decodeCall("Avatar", call, out args).name + " " + string.Join(" ", args));
    }

    public TankTests()
    {
        // Each test gets a fresh data folder and a Singleton object, and the analytics call list
        // is emptied so the analytics test sees only its own calls.
        TestScene.NewDataFolder();
        new GameObject("Singleton");
        Umeng.Analytics.Calls.Clear();
    }

    // Nothing that the frame loop caught and logged.
    public void Dispose() { Assert.Empty(Engine.Exceptions.Select(e => e.Message)); }

    /// <summary>The scene as StartSceneSetting and the editor make it: app, player (level 4: 30 fish, 3 pets), GameWorld, MainWin; pools filled.</summary>
    void OpenTank(ulong coins = 1000, bool mainWin = true)
    {
        new GameObject("clientapp").AddComponent<KBEMain>();
        // Set right after the app is created, so every send from here on reaches sendCall.
        KBEngineApp.app.transport = this;
        UIManager.uiRoot = new GameObject("UIRoot");
        avatar = (Avatar)KBEngineApp.app.createEntity("Avatar", 1, true);
        // The player record carries the coins third and 100 diamonds fourth; tests read them back
        // from avatar.myCoin and avatar.myDimond.
        KBEngineApp.app.callEntity(1, "SC_sendMyPlayerData", "me", 7u, coins, 100u, (ushort)4, 0u, (ushort)1, (byte)1, (byte)1, (byte)1);
        GameObject gun = new GameObject("gun");
        for (int i = 1; i <= 12; i++) new GameObject(i.ToString()).transform.SetParent(gun.transform);
        world = new GameObject("GameWorld").AddComponent<World>();
        world.fishRoot = new GameObject("fishRoot").transform;
        world.foodRoot = new GameObject("foodRoot").transform;
        world.coinRoot = new GameObject("coinRoot").transform;
        world.uiCamera = new GameObject("Camera").AddComponent<Camera>();
        world.fishHungryAnimatonCurve = AnimationCurve.Linear(0, 0, 1, 1);
        world.gun = gun;
        // World's fields are all assigned before the first step, so its start-up code sees them.
        Engine.Step();
        if (mainWin) UIManager.CreateWin("MainWin");
        // Start-up runs for 3.5 before calls.Clear drops what it sent; test timelines count from
        // here, so about 3.5 is already on the clock.
        Engine.Run(3.5f);
        calls.Clear();
    }

    /// <summary>
    /// Matching the name plus a space keeps one call name from matching a longer name that starts
    /// with it.
    /// </summary>
    IEnumerable<string> Sent(string name) { return calls.Where(c => c.StartsWith(name + " ")); }

    /// <summary>
    /// Injects a server call into entity 1 and steps one frame so the handler's effects show.
    /// </summary>
    void Server(string method, params object[] args) { KBEngineApp.app.callEntity(1, method, args); Engine.Step(); }

    static FISH_DATA_LIST Fishes(params uint[] idUuidLive)
    {
        var list = new FISH_DATA_LIST();
        // Reads triples of fish id, uuid and living time; the array length must be a multiple of
        // three, or the i + 1 or i + 2 read runs past the end.
        for (int i = 0; i < idUuidLive.Length; i += 3)
            list.values.Add(new FISH_DATA { fishid = (ushort)idUuidLive[i], uuid = idUuidLive[i + 1], livetime = idUuidLive[i + 2] });
        return list;
    }

    [Fact]
    public void SentFishesAreRebuiltByDetailType()
    {
        PlayerPrefs.SetString("LocalFishLivingData", "{\"kvplist\":[{\"uuid\":11,\"livetime\":500}]}");
        OpenTank();
        // Ids 3, 2, 4 and 5 become the four fish kinds and 25 to 29 the five pet kinds, each kind
        // kept in its own pool.
        Server("SC_sendFishes", Fishes(3, 11, 9, 2, 12, 400, 4, 13, 0, 5, 14, 0, 25, 21, 0, 26, 22, 0, 27, 23, 0, 28, 24, 0, 29, 25, 0));
        Assert.Equal(new[] { "GoldFishEntity 3 11", "MeatFishEntity 2 12", "TransFishEntity 4 13", "FoodFishEntity 5 14" },
            world.fishEntityPool.Select(f => f.GetType().Name + " " + f.Id + " " + f.uuid));
        Assert.Equal(new[] { "AttackEnemyPetEntity 21", "BirthFishPetEntity 22", "CreateFoodPetEntity 23", "GenerateMoneyPetEntity 24", "PickUpPetEntity 25" },
            world.petEntityPool.Select(p => p.GetType().Name + " " + p.uuid));
        // The gold fish takes its living time from the local save, the meat fish ends with the server's.
        Assert.Equal(500u, world.fishEntityPool[0].livingTime.Num);
        Assert.Equal(400u, world.fishEntityPool[1].livingTime.Num);
        Assert.Equal(4, world.fishEntityPool[0].curLevel.Num);
    }

    [Fact]
    public void TapBuysAPelletAndAutoFeedKeepsItsInterval()
    {
        PlayerPrefs.SetFloat("AutoFeedAmount", 1f);
        OpenTank(coins: 100);
        Server("SC_sendFishes", Fishes(3, 11, 0));   // one fish: round(1 * 1 * 12) = 12 pellets a minute
        KBEngine.Event.fireOut("SelectFoodOnPanel", 2);
        // Selecting type 2 and tapping spends its price at once and puts one pellet in the pool.
        Engine.Tap(0, 2);
        Assert.Single(world.inUseFoodPool);
        Assert.Equal(90ul, avatar.myCoin.Num);       // FoodPropConfig[2].foodcost = 10
        Engine.Step();
        Assert.Contains("\"90\"", Engine.Show("UIRoot/MainWin/Container/playerinfobg/coinvalue"));
        Engine.Run(7f);                              // at 10 s, the end of the first countdown
        Assert.Equal(80ul, avatar.myCoin.Num);
        // 12 pellets a minute is one every 5 s: none has come by about 14.5, and the next, at 15
        // s, takes the coins to 70.
        Engine.Run(4f);
        Assert.Equal(80ul, avatar.myCoin.Num);
        Engine.Run(0.6f);
        Assert.Equal(70ul, avatar.myCoin.Num);
        Assert.Equal(new[] { "CS_reqUpdateCoin -20" }, Sent("CS_reqUpdateCoin"));   // the 15 s sync hands on the prices spent before it
        avatar.myCoin.Num = 10;                      // not more than the price: the message box
        Engine.Tap(-1, 2);
        // The refused tap leaves the coins untouched.
        Assert.NotNull(GameObject.Find("UIRoot/TwoSelectWin"));
        Assert.Equal(10ul, avatar.myCoin.Num);
    }

    [Fact]
    public void DearerFoodIsPricedBeforeTheCoinCheck()
    {
        OpenTank(coins: 12, mainWin: false);
        world.isAutoFeed = false;
        world.curUseFood = 3;                        // 15 coins; the pool's pellets still carry type 1's 5
        world.UseFood(new Vector3(0, 2));
        // 12 coins are below type 3's 15, so no pellet is placed and nothing is spent.
        Assert.Empty(world.inUseFoodPool);
        Assert.Equal(12ul, avatar.myCoin.Num);
    }

    [Fact]
    public void HungryFishEatsAndGrowsAndAStarvingFishDies()
    {
        OpenTank(mainWin: false);
        world.isAutoFeed = false;
        var fish = world.CreateGoldFish(3, false, 100); // level 2 from 108 s
        fish.uuid = 11;
        fish.curHealth.Num = 50;                       // under 60% of 110
        world.UseFood(fish.transform.position + new Vector3(0.3f, 0.5f));
        Engine.Run(3f);
        Assert.Empty(world.inUseFoodPool);
        Assert.InRange(fish.curHealth.Num, 62, 70);    // +20 for the pellet, -2 every 2 s
        Assert.Equal(1, fish.curLevel.Num);
        Engine.Run(28f);
        // The 28 further run takes its living time past the level-2 threshold, so the level rises
        // and the scale grows to 1.2.
        Assert.Equal(2, fish.curLevel.Num);
        Assert.Equal(1.2f, fish.transform.localScale.x, 3);

        fish.curHealth.Num = 1;
        Engine.Run(2f);
        // At health 1 the 2 s drain reaches zero and the die flag is set. After the turn and fade
        // the fish leaves the pool, its object is destroyed and one removal with its uuid is sent.
        Assert.True(fish.animator.GetBool("die"));
        Engine.Run(4f);                                // 1 s turn, 2.5 s fade
        Assert.Empty(world.fishEntityPool);
        Assert.True(fish.gameObject == null);
        Assert.Equal(new[] { "CS_removeFish 11" }, Sent("CS_removeFish"));
    }

    [Fact]
    public void MeatFishEatsASmallerFishAndDropsAChaseWhosePreyIsGone()
    {
        OpenTank(mainWin: false);
        world.isAutoFeed = false;
        var meat = world.CreateMeatFish(2, true);
        meat.curHealth.Num = 60;                       // under 60% of 165
        var first = world.CreateFoodFish(5);
        first.uuid = 51;
        Engine.Run(0.5f);
        // Health 60 is below 99, so the meat fish is hungry and locks onto the first food fish
        // within half a run.
        Assert.Same(first, ((MeatFishEntity)meat).curChaseFood);
        first.BeRemove();                              // as the fish manager window removes it
        var second = world.CreateFoodFish(5);
        second.uuid = 52;
        Engine.Run(30f);
        // Removing the chased prey sends its removal; the meat fish then hunts the second one,
        // whose removal follows when it is eaten.
        Assert.Equal(new[] { "CS_removeFish 51", "CS_removeFish 52" }, Sent("CS_removeFish"));
        Assert.Equal(new[] { meat }, world.fishEntityPool);
        Assert.InRange(meat.curHealth.Num, 60 + 33 - 45, 60 + 33);  // the prey's meatAddHealth 33, -3 every 2 s
    }

    [Fact]
    public void FishDropsACoinThatATapCollectsAndTheSyncSends()
    {
        OpenTank(mainWin: false);
        world.isAutoFeed = false;
        world.CreateGoldFish(3, true);                 // a coin worth 6 every 19 s
        Engine.Run(19.5f);
        CoinEntity coin = Assert.Single(world.inUseCoinPool);
        Assert.Equal(6, coin.coinValue.Num);
        // A tap on the coin's position marks it picked, and it needs the following run to reach
        // the bar before the coins read 1006.
        Engine.Tap(coin.transform.position.x, coin.transform.position.y);
        Assert.True(coin.isBePicked);
        Engine.Run(1f);
        Assert.Empty(world.inUseCoinPool);
        Assert.Equal(1006ul, avatar.myCoin.Num);
        Engine.Run(7f);                                // the 15 s sync at 30 s
        // The sync at 15 s had nothing to send, and the one at 30 s carries the picked 6; the run
        // now stands at about 31.
        Assert.Equal(new[] { "CS_reqUpdateCoin 0", "CS_reqUpdateCoin 6" }, Sent("CS_reqUpdateCoin"));
    }

    [Fact]
    public void LivingTimesAreSavedEveryMinute()
    {
        OpenTank(mainWin: false);
        world.isAutoFeed = false;
        world.CreateGoldFish(3, false, 100).uuid = 11;
        world.CreateFoodFish(5);                       // no uuid: not saved
        world.CreatePickUpPetFish(29).uuid = 29;
        Engine.Run(56f);
        // Nothing is saved by about 59.5 of total run time, and the save lands at the minute mark
        // one run later.
        Assert.Equal("", PlayerPrefs.GetString("LocalFishLivingData", ""));
        Engine.Run(1f);
        // Only entities with a uuid are written, pets included, each as its uuid and living time.
        Assert.Equal("{\"kvplist\":[{\"uuid\":11,\"livetime\":130},{\"uuid\":29,\"livetime\":0}]}", PlayerPrefs.GetString("LocalFishLivingData", ""));
    }

    [Fact]
    public void TopBarSlotsBuyTheSelectedFishAndPetUpToTheCapacity()
    {
        OpenTank();
        // icon1 buys the selected gold fish: one coin update of -50, then the create call with the
        // new uuid and fish id 3.
        Engine.Click("UIRoot/MainWin/Container/topbg/icon1/icon");
        var fish = Assert.IsType<GoldFishEntity>(Assert.Single(world.fishEntityPool));
        Assert.Equal(new[] { "CS_reqUpdateCoin -50", "CS_createFish " + fish.uuid + " 3" }, calls);
        calls.Clear();
        // Four clicks on the pet slot give three pets at 100 each; the fourth hits the level-4
        // cap, sends nothing and opens the message box.
        for (int i = 0; i < 4; i++) Engine.Click("UIRoot/MainWin/Container/topbg/icon2/icon");
        Assert.Equal(3, world.petEntityPool.Count(p => p is PickUpPetEntity));   // petUplimit at level 4
        Assert.Equal(3, Sent("CS_createFish").Count());
        Assert.Equal(new[] { "CS_reqUpdateCoin -100", "CS_reqUpdateCoin -100", "CS_reqUpdateCoin -100" }, Sent("CS_reqUpdateCoin"));
        Assert.NotNull(GameObject.Find("UIRoot/TwoSelectWin"));
    }

    [Fact]
    public void PetsDropFoodMakeMoneyCollectCoinsAndFightBosses()
    {
        OpenTank(mainWin: false);
        world.isAutoFeed = false;
        world.isAutoPick = false;
        world.CreateFoodPetFish(27, true);             // a type-1 pellet for 5 coins every 19 s
        world.CreateGenerateMoneyPetFish(28, true);    // a coin worth 12 every 29 s
        Engine.Run(19.5f);
        Assert.Single(world.inUseFoodPool);
        // The food pet's pellet at 19 s is paid from the player's coins: 1000 - 5 = 995.
        Assert.Equal(995ul, avatar.myCoin.Num);
        Engine.Run(10f);
        Assert.Equal(12, Assert.Single(world.inUseCoinPool).coinValue.Num);

        var picker = world.CreatePickUpPetFish(29);
        // Two coins of 25 are placed on the picker. The first is sent to the bar by hand before
        // the pet reaches it, and the second is left for the pet; both are counted, 995 + 25 + 25
        // = 1045.
        world.UseCoin(picker.transform.position, 25);
        world.inUseCoinPool.Last().CoinFlyToBar();     // tapped before the pet came for it
        Engine.Step();
        world.UseCoin(picker.transform.position, 25);
        Engine.Run(2f);
        Assert.Equal(1045ul, avatar.myCoin.Num);

        world.CreateBossFish(16);
        var boss = world.bossEntityPool[0];
        world.CreateAttackBossPetFish(25, true);       // 22 a hit
        while (boss.curHealth.Num == 1000 && Time.time < 60) Engine.Step();
        // The step loop stops at the first hit or at 60 of game time, so a missing hit fails here
        // instead of hanging; one hit leaves 1000 - 22 = 978.
        Assert.Equal(1000 - 22, boss.curHealth.Num);
        Engine.Run(1f);
        Assert.Equal(1000 - 22, boss.curHealth.Num);   // one hit, then a leg of wandering before the next
        // Setting the boss's health to exactly one hit makes the next hit kill it: the boss leaves
        // its pool, is marked eaten and its object is destroyed.
        boss.curHealth.Num = 22;
        Engine.Run(60f);
        Assert.Empty(world.bossEntityPool);
        Assert.True(boss.isBeEat && boss.gameObject == null);
    }

    [Fact]
    public void ReleasedPetsStopTheirTimers()
    {
        OpenTank(mainWin: false);
        world.isAutoFeed = false;
        world.CreateGenerateMoneyPetFish(28, true).BeRemove();   // as the fish manager releases them
        world.CreateBirthFoodPetFish(26, true).BeRemove();
        Engine.Run(30f);                               // the first coin would fall at 29 s
        Assert.Empty(world.inUseCoinPool);
        Engine.Run(29f);                               // the first baby at 58 s
        Assert.Empty(world.fishEntityPool);
    }

    [Fact]
    public void BirthPetBreedsFoodFishUpToTwenty()
    {
        OpenTank(mainWin: false);
        world.isAutoFeed = false;
        // 18 food fish, so two births reach the cap of 20.
        for (int i = 0; i < 18; i++) world.CreateFoodFish(5);
        world.CreateBirthFoodPetFish(26, true);        // a baby every 58 s
        Engine.Run(58.5f);
        Assert.Equal(19, world.fishEntityPool.Count);
        // The baby is the newest entry in the pool, at half scale.
        Assert.Equal(0.5f, world.fishEntityPool[18].transform.localScale.x);
        // A third birth would make 21, but the count stops at 20; births are local and send no
        // create call.
        Engine.Run(58f);
        Engine.Run(58f);
        Assert.Equal(20, world.GetFoodFishCount());
        Assert.Empty(Sent("CS_createFish"));
    }

    [Fact]
    public void BossWaveBitesFishAndDiesToTaps()
    {
        OpenTank(mainWin: false);
        world.isAutoFeed = false;
        var fish = world.CreateGoldFish(3, true);
        fish.uuid = 11;
        Engine.Run(12f);                               // World reads the player first at the 15 s sync
        world.CreateBossWave();                        // 1 to level+1 bosses of one id
        int wave = world.bossEntityPool.Count;
        Assert.InRange(wave, 1, 5);
        var boss = world.bossEntityPool[0];
        while (fish.curBeAttackTimeLeft.Num == 1000 && Time.time < 60) Engine.Step();
        // The step loop stops at the first bite, capped at 60 of game time; one bite takes the
        // boss's attackAmount off the fish's 1000.
        Assert.Equal(1000 - boss.attackAmount.Num, fish.curBeAttackTimeLeft.Num);
        Engine.Run(40f);                               // each boss bites once a leg of wandering
        // Over 40 more the bites wear the fish down, and its death sends its removal once.
        Assert.Equal(new[] { "CS_removeFish 11" }, Sent("CS_removeFish"));

        int taps = 0;
        // Taps are capped at 100, so a boss that never dies fails the count instead of looping.
        while (world.bossEntityPool.Contains(boss) && taps < 100)
        {
            Engine.Tap(boss.transform.position.x, boss.transform.position.y);
            taps++;
        }
        // 160 a tap: 1000 / 160 = 6.25 needs 7 taps, and 4000 / 160 = 25 needs exactly 25; ids
        // above 20 are the 4000-health bosses.
        Assert.Equal(boss.Id > 20 ? 25 : 7, taps);      // (gunLevel 1 + 1) * 80 a tap against 4000 or 1000
        Assert.Equal(wave - 1, world.bossEntityPool.Count);
        Assert.Empty(world.inUseFoodPool);             // while bosses are there a tap only shoots
    }

    [Fact]
    public void AdRewardTimesReachADSDKAndTheAdButtonShowsNoAd()
    {
        OpenTank();
        // The two server-sent reward counts land in ADSDK's two counters.
        Server("SC_sendCSJVedioRewardTime", 5u);
        Server("SC_sendGDTVedioRewardTime", 3u);
        Assert.Equal(5, ADSDK.Instance().csjRewardVideoLeft);
        Assert.Equal(3, ADSDK.Instance().gdtRewardVideoLeft);
        var log = new List<string>();
        Action<string> output = Debug.Out;
        Debug.Out = log.Add;
        // Debug.Out points at the list only around the click and is restored in finally, so a
        // throwing click still leaves logging as it was.
        try { Engine.Click("UIRoot/MainWin/Container/bogbg/darkbg/btn11"); }
        finally { Debug.Out = output; }
        Assert.Contains("ADSDK: no ad shown", log);
        // With no ad shown, nothing is sent and the coins and diamonds are unchanged.
        Assert.Empty(calls);
        Assert.Equal(1000ul, avatar.myCoin.Num);
        Assert.Equal(100u, avatar.myDimond.Num);
    }

    [Fact]
    public void ServerTimeFromTheHeartbeatEndsTheVideoRewardAtTheCooldown()
    {
        OpenTank();
        avatar.myUnlockAutoFeed.Num = 0;
        // The cooldown ends at server time 1010 and the heartbeat sets the clock to 1000, so 10 of
        // running time reaches it.
        ADSDK.Instance().cooldownTime = 1010;
        ADSDK.Instance().csjCachedCnt = 1;             // as if a video were loaded
        Server("SC_sendCSJVedioRewardTime", 5u);
        Server("SC_sendHeartBeatTime", 1000);
        Engine.Click("UIRoot/MainWin/Container/topbg/icon5/icon");
        for (int i = 0; i < 2; i++)
        {
            Engine.Click("UIRoot/MachineWin/Container/bg/bg1/autofeed/unlock");   // 100 diamonds, 150 needed
            Engine.Click("UIRoot/TwoSelectWin/Container/panelbg/getbtn");
            Engine.Run(11f);                           // past the cooldown
        }
        // Across two attempts, each run past the cooldown, exactly one 10-diamond reward reaches
        // the server.
        Assert.Equal(new[] { "CS_reqUpdateDimond 10" }, Sent("CS_reqUpdateDimond"));
    }

    [Fact]
    public void ITweenPositionMovesAlongItsCurveAndCallsBack()
    {
        var go = new GameObject("Tween");
        var tp = go.AddComponent<ITweenPosition>();
        tp.from = new Vector3(0, 1, 0);
        tp.to = new Vector3(3, 1, 0);
        tp.duration = 1f;
        tp.delay = 0.5f;
        // Curve keys: 0 at the start, 0.1 at half the duration and 1 at the end.
        tp.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.1f), new Keyframe(1, 1));
        int updates = 0;
        GameObject finished = null;
        tp.SetOnUpdate(g => updates++);
        tp.onFinished = g => finished = g;

        tp.PlayDefinedCurve();
        Engine.Run(0.5f);
        // During the 0.5 delay the object stays at x 0.
        Assert.Equal(0f, go.transform.localPosition.x, 2);
        Engine.Run(0.5f);
        // Half the duration in, the curve gives 0.1, so x = 0 + 0.1 * 3 = 0.3.
        Assert.Equal(0.3f, go.transform.localPosition.x, 1);
        Assert.Null(finished);
        Engine.Run(0.6f);
        // Past the end, x settles on 3 and onFinished receives the tweened object.
        Assert.Equal(3f, go.transform.localPosition.x, 3);
        Assert.Same(go, finished);
        Assert.InRange(updates, 40, 50);
    }

    [Fact]
    public void UMengMgrStartsOnceAttachedPassesPagesOnAndSignsOffAtTheEnd()
    {
        // The sign-in name is read from this variable, which is cleared afterwards so later tests
        // see none.
        Environment.SetEnvironmentVariable("FISHTANK_ACCOUNT", "tester");
        UMengMgr.Instance().Init();
        Engine.Step();
        UMengMgr.Instance().PageBegin("MainWin");
        UMengMgr.Instance().CumulateVarMinus("coin", 5);
        Engine.End();
        Engine.End();
        Environment.SetEnvironmentVariable("FISHTANK_ACCOUNT", null);
        // Start and sign-in come before the page call, and only one sign-off is recorded although
        // End ran twice.
        Assert.Equal(new[] { "StartWithAppKeyAndChannelId YOUR_UMENG_APP_KEY 安卓", "ProfileSignIn tester", "PageBegin MainWin", "Use coin 5 0", "ProfileSignOff" },
            Umeng.Analytics.Calls);
    }

    [Fact]
    public void SwitchesSetInTheWindowsStayAfterARestart()
    {
        OpenTank();
        Assert.True(BgmMgr.Instance().GetComponent<AudioSource>().isPlaying);
        Engine.Click("UIRoot/MainWin/Container/settingbtn");
        // bg1 turns the music off and bg3 the bullet screen; the machine window's close turns auto
        // feed off. The saved flags read 0, 1, 0 with 1 as the default for an unset key, so sound
        // effects stay on.
        Engine.Click("UIRoot/SettingWin/Container/bg1");
        Engine.Click("UIRoot/SettingWin/Container/bg3");
        Engine.Click("UIRoot/MainWin/Container/topbg/icon5/icon");
        Engine.Click("UIRoot/MachineWin/Container/bg/bg1/autofeed/close");
        Assert.False(BgmMgr.Instance().GetComponent<AudioSource>().isPlaying);
        Assert.False(world.isAutoFeed);
        Assert.Equal(new[] { 0, 1, 0 }, new[] { "FishTank_BgMusicOn", "FishTank_SoundsMusicOn", "FishTank_BulletOn" }.Select(k => PlayerPrefs.GetInt(k, 1)));

        // Reset and a new Singleton stand in for a restart without clearing the data folder, so
        // the saved flags are read back: music and auto feed stay off, and auto pick is still on.
        Engine.Reset();
        new GameObject("Singleton");
        OpenTank();
        Assert.False(BgmMgr.Instance().GetComponent<AudioSource>().isPlaying);
        Assert.False(world.isAutoFeed);
        Assert.True(world.isAutoPick);
    }
}
