/*
 * Runs the main game window. Start resolves the window's controller, root transform and player
 * avatar. It then finds child buttons, icons and texts by path, binds click handlers, and
 * registers KBEngine out-events by name so other code can refresh coin, diamond, head, channel and
 * selection displays. Clicks either open other windows through UIManager or spend currency through
 * the avatar's base entity calls and spawn fish or pets in the World. A repeating DOTween timer
 * counts down to a boss wave and restarts itself each time it fires, while MainWinController
 * passes server fish lists and gun unlocks to the window through its win reference.
 */
using DG.Tweening;
using KBEngine;
using UI.Controller;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainWin : WinMonoBase
{
    /// <summary>
    /// Used both to fetch this window's controller in InitSetting and to destroy it in CloseWin, so
    /// both calls refer to the same registered window.
    /// </summary>
    private string wName = "MainWin";

    /// <summary>
    /// controller and ctrl hold the same object; ctrl is the cast view needed to read fishToBirth
    /// and set win.
    /// </summary>
    private ControllerBase controller;
    private MainWinController ctrl;
    /// <summary>
    /// Set in InitSetting; every Find path in AutoBind is relative to it, so InitSetting must run
    /// before AutoBind.
    /// </summary>
    private Transform root;
    private Button closeBtn;
    private ButtonListener mask;
    /// <summary>
    /// Player entity cached in InitSetting; it may still be null then, so several methods fetch it
    /// again from KBEngineApp before use.
    /// </summary>
    private Avatar avatar;
    /// <summary>
    /// The GameWorld scene component found in AutoBind; used for spawning, pool counts and boss
    /// waves.
    /// </summary>
    private World world;

    private ButtonListener fishShopBtn;
    private ButtonListener petShopBtn;
    private ButtonListener fishSelectBtn;
    private ButtonListener petSelectBtn;
    private ButtonListener rankBtn;
    private ButtonListener chatBtn;
    private ButtonListener checkInBtn;
    private ButtonListener provinceBtn;
    private ButtonListener poolMgrBtn;

    private Image firstIcon;
    private Image secondIcon;
    private Image thirdIcon;
    private Image forthIcon;
    private Image fifthIcon;

    private ButtonListener firstIconBtn;
    private ButtonListener secondIconBtn;
    private ButtonListener thirdIconBtn;
    private ButtonListener forthIconBtn;
    private ButtonListener fifthIconBtn;
    private ButtonListener playerHeadBtn;
    private ButtonListener settingBtn;

    private ButtonListener rewardVideoBtn;
    private ButtonListener donateBtn;

    private Text firstCoinTxt;
    private Text secondCoinTxt;
    private Text thirdCoinTxt;
    private Text forthCoinTxt;
    private Text fifthCoinTxt;


    /// <summary>
    /// Ids of the items currently shown in the top bar, set by the SelectXOnPanel methods and read
    /// when the matching icon is clicked.
    /// </summary>
    public int curFirstId;
    public int curSecondId;
    public int curThirdId;
    public int curForthId;
    public int curFifthId;

    public Text coinText;
    public Text dimondText;
    private Text coolDownText;
    private Image headIcon;

    public MainWin(string sname) : base(sname)
    {

    }
    /// <summary>
    /// Click handlers here share the (GameObject, int, string) signature that
    /// ButtonListener.BindClick accepts.
    /// </summary>
    void CloseWin(GameObject go, int i, string s)
    {
        UIManager.DestroyWin(wName, false);
    }

    void OnClickChatBtn(GameObject go, int i, string s)
    {
        UIManager.CreateWin("ChatWin", false);
    }

    void OnClickCheckInBtn(GameObject go, int i, string s)
    {
        // Fetches the player entity again so the request goes through the current avatar; nothing
        // in this class handles a reply.
        avatar = (Avatar)KBEngineApp.app.player();
        avatar.baseEntityCall.CS_reqGetDailySignInfo();
    }
    /// <summary>
    /// Tween returned by Helper.RepeatTimerCountDown; it is killed and replaced at the end of every
    /// cycle and killed in OnDestroy.
    /// </summary>
    private Tween bossTimer;
    /// <summary>
    /// Remaining count shown on coolDownText; it starts at 1200 and drops by one on each tick.
    /// </summary>
    int cooldownTimer = 1200;
    /// <summary>
    /// CountDownPerSec is the per-tick callback; the 1200 passed here matches the starting
    /// cooldownTimer and the loop count that CountDownPerSec checks.
    /// </summary>
    public void BeginCountDown()
    {
        bossTimer = Helper.RepeatTimerCountDown(1f, 1200, null, CountDownPerSec, null);
    }

    /// <summary>
    /// Each tick lowers cooldownTimer and rewrites the label, so the first tick shows 1199 and the
    /// 1200th shows 0. When the tween reports at least 1200 completed loops, the cycle ends and a
    /// boss wave is spawned.
    /// </summary>
    public void CountDownPerSec(System.Object obj)
    {
        cooldownTimer--;
        coolDownText.text = "Boss来袭倒计时:" + cooldownTimer.ToString();
        if (bossTimer.CompletedLoops() >= 1200)
        {
            Debug.LogError("bossTimer.CompletedLoops() >=120");
            // The old tween is killed before BeginCountDown replaces bossTimer; otherwise it would
            // keep ticking with no reference left to stop it.
            bossTimer.Kill();
            CreateBoss();
            // Reset before the new tween starts, so the next label begins again at 1199.
            cooldownTimer = 1200;
            BeginCountDown();
        }
    }

    /// <summary>
    /// Needs world, which AutoBind sets before the first countdown starts.
    /// </summary>
    public void CreateBoss()
    {
        BgmMgr.Instance().PlayBossDieSounds();
        world.CreateBossWave();
    }

    void OnClickProvinceBtn(GameObject go, int i, string s)
    {
        UIManager.CreateWin("ProvinceRankWin", false);
    }

    void OnClickPoolMgr(GameObject go, int i, string s)
    {
        UIManager.CreateWin("FishMgrWin", false);
    }


    void OnClickFoodSelect(GameObject go, int i, string s)
    {
        UIManager.CreateWin("FoodSelectWin", false);
    }
    /// <summary>
    /// Confirm callback for the low-diamond message box in OnClickWeapon; it goes straight to the
    /// rewarded ad.
    /// </summary>
    void OnClickConfirm(System.Object obj)
    {
        Debug.LogError("点击了确定按钮");
        ADSDK.Instance().OnShowCommonReward();
    }

    /// <summary>
    /// Raises the gun one level for 300 diamonds. Levels of 11 or more return at once, and fewer
    /// than 300 diamonds opens the ad prompt instead. For example, level 4 with 500 diamonds
    /// unlocks id 5, shows its reward window, then asks the server to subtract 300. The diamond
    /// label changes only when the UpdateDimondText event arrives.
    /// </summary>
    void OnClickWeapon(GameObject go, int i, string s)
    {
        if (avatar.gunLevel.Num >= 11)
        {
            return;
        }
        if (avatar.myDimond.Num < 300)
        {
            Helper.ShowMessageBox("", "钻石不足是否前往观看视频获取?", null, OnClickConfirm, null, null);
            return;
        }
        ushort id = (ushort)(avatar.gunLevel.Num + 1);
        avatar.baseEntityCall.CS_UnlockGun(id);
        Helper.ShowRewardWeaponWin(id);
        avatar.baseEntityCall.CS_reqUpdateDimond(-300);
    }

    void OnClickMachine(GameObject go, int i, string s)
    {
        UIManager.CreateWin("MachineWin", false);
    }
    public void OnClickPlayerHead(GameObject go, int i, string s)
    {
        UIManager.CreateWin("PlayerInfoWin", false);
    }

    public void OnClickSettingBtn(GameObject go, int i, string s)
    {
        UIManager.CreateWin("SettingWin", false);
    }

    public void OnClickRewardVideoBtn(GameObject go, int i, string s)
    {
        ADSDK.Instance().OnShowCommonReward();
    }

    public void OnClickDonateBtn(GameObject go, int i, string s)
    {
        UIManager.CreateWin("DonateWin", false);
    }

    /// <summary>
    /// Requires root from InitSetting. The bottom-bar paths are not in field order: btn3 is pet
    /// select and btn4 is fish select. Top-bar icons 1 to 5 spawn the selected fish, spawn the
    /// selected pet, open food select, upgrade the weapon and open the machine window. The display
    /// calls come after every lookup because they write into the found components.
    /// </summary>
    void AutoBind()
    {
        Debug.LogError("mainwin AutoBind");
        // GameObject.Find only finds active objects, so the GameWorld object must be active when
        // the window starts.
        world = GameObject.Find("GameWorld").GetComponent<World>();

        fishShopBtn = root.Find("Container/bogbg/darkbg/btn1").GetComponent<ButtonListener>();
        fishShopBtn.BindClick(OnClickFishShopBtn);

        petShopBtn = root.Find("Container/bogbg/darkbg/btn2").GetComponent<ButtonListener>();
        petShopBtn.BindClick(OnClickPetShopBtn);

        fishSelectBtn = root.Find("Container/bogbg/darkbg/btn4").GetComponent<ButtonListener>();
        fishSelectBtn.BindClick(OnClickFishSelectBtn);

        petSelectBtn = root.Find("Container/bogbg/darkbg/btn3").GetComponent<ButtonListener>();
        petSelectBtn.BindClick(OnClickPetSelectBtn);

        rankBtn = root.Find("Container/bogbg/darkbg/btn5").GetComponent<ButtonListener>();
        rankBtn.BindClick(OnClickRankWin);

        chatBtn = root.Find("Container/bogbg/darkbg/btn7").GetComponent<ButtonListener>();
        chatBtn.BindClick(OnClickChatBtn);

        checkInBtn = root.Find("Container/bogbg/darkbg/btn8").GetComponent<ButtonListener>();
        checkInBtn.BindClick(OnClickCheckInBtn);

        provinceBtn = root.Find("Container/bogbg/darkbg/btn6").GetComponent<ButtonListener>();
        provinceBtn.BindClick(OnClickProvinceBtn);

        poolMgrBtn = root.Find("Container/bogbg/darkbg/btn9").GetComponent<ButtonListener>();
        poolMgrBtn.BindClick(OnClickPoolMgr);

        playerHeadBtn = root.Find("Container/playerinfobg/head").GetComponent<ButtonListener>();
        playerHeadBtn.BindClick(OnClickPlayerHead);

        rewardVideoBtn = root.Find("Container/bogbg/darkbg/btn11").GetComponent<ButtonListener>();
        donateBtn = root.Find("Container/bogbg/darkbg/btn10").GetComponent<ButtonListener>();
        rewardVideoBtn.BindClick(OnClickRewardVideoBtn);
        donateBtn.BindClick(OnClickDonateBtn);


        firstIcon = root.Find("Container/topbg/icon1/icon").GetComponent<Image>();
        secondIcon = root.Find("Container/topbg/icon2/icon").GetComponent<Image>();
        thirdIcon = root.Find("Container/topbg/icon3/icon").GetComponent<Image>();
        forthIcon = root.Find("Container/topbg/icon4/icon").GetComponent<Image>();

        firstCoinTxt = root.Find("Container/topbg/icon1/money/Text").GetComponent<Text>();
        secondCoinTxt = root.Find("Container/topbg/icon2/money/Text").GetComponent<Text>();
        thirdCoinTxt = root.Find("Container/topbg/icon3/money/Text").GetComponent<Text>();

        firstIconBtn = root.Find("Container/topbg/icon1/icon").GetComponent<ButtonListener>();
        secondIconBtn = root.Find("Container/topbg/icon2/icon").GetComponent<ButtonListener>();
        thirdIconBtn = root.Find("Container/topbg/icon3/icon").GetComponent<ButtonListener>();
        forthIconBtn = root.Find("Container/topbg/icon4/icon").GetComponent<ButtonListener>();
        fifthIconBtn = root.Find("Container/topbg/icon5/icon").GetComponent<ButtonListener>();
        settingBtn = root.Find("Container/settingbtn").GetComponent<ButtonListener>();
        settingBtn.BindClick(OnClickSettingBtn);

        firstIconBtn.BindClick(OnClickFirstFish);
        secondIconBtn.BindClick(OnClickSecondFish);
        thirdIconBtn.BindClick(OnClickFoodSelect);
        forthIconBtn.BindClick(OnClickWeapon);
        fifthIconBtn.BindClick(OnClickMachine);

        headIcon = root.Find("Container/playerinfobg/head").GetComponent<Image>();

        coinText = root.Find("Container/playerinfobg/coinvalue").GetComponent<Text>();
        dimondText = root.Find("Container/playerinfobg/dimondvalue").GetComponent<Text>();
        coolDownText = root.Find("Container/bogbg/Text").GetComponent<Text>();

        // Seeds the top bar from the world's current selections. The Select methods also save to
        // PlayerPrefs, and food selection writes World.instance.curUseFood back with the same
        // value.
        SelectFishOnPanel(World.instance.curSelectFirstFishId);
        SelectPetOnPanel(World.instance.curSelectSecondFishId);
        SelectFoodOnPanel(World.instance.curUseFood);
        UpdateWeapon();

        // If the player entity does not exist yet, both labels keep their prefab text until the
        // update events fire.
        if (avatar != null)
        {
            UpdateCoinText(avatar.myCoin.Num.ToString());
            UpdateDimondText(avatar.myDimond.Num.ToString());
        }

        // Started only after coolDownText is found, because the first tick writes to it.
        BeginCountDown();
        BgmMgr.Instance().InitLocalData();
        UpdateQudao();
    }
    public void UpdateCoinText(string value)
    {
        coinText.text = value;
    }
    public void UpdateDimondText(string value)
    {
        dimondText.text = value;
    }
    /// <summary>
    /// Loads the icon by gun level; for example, level 3 loads "weapon/a3". Called from AutoBind
    /// and from MainWinController.SC_UnlockGunUpdate after an unlock.
    /// </summary>
    public void UpdateWeapon()
    {
        if (avatar == null)
            avatar = (Avatar)KBEngineApp.app.player();

        if (avatar == null) return;
        Sprite sprite = Resources.Load<Sprite>("weapon/a" + avatar.gunLevel.Num);
        forthIcon.sprite = sprite;
    }
    public void OnClickRankWin(GameObject go, int i, string s)
    {
        UIManager.CreateWin("RankWin", false);
    }

    /// <summary>
    /// Rebuilds the player's fish and pets from the server list in ctrl.fishToBirth. For each entry
    /// it reads the locally saved live time by uuid, looks up the detail type in ShopFishConfig and
    /// calls the matching World creator. Types 1 to 4 make fish and 5 to 9 make pets; any other
    /// type creates nothing. No coin is charged and CS_createFish is not sent, because these
    /// entities already exist on the server under the given uuid.
    /// </summary>
    public void BirthFishByData()
    {
        LiveTimeDic localFishData = Helper.GetLocalFishData();
        // SC_sendFishes stores the list just before calling here, so this always reads the latest
        // list.
        for (int i = 0; i < ctrl.fishToBirth.values.Count; ++i)
        {
            int fishid = ctrl.fishToBirth.values[i].fishid;
            uint uuid = ctrl.fishToBirth.values[i].uuid;
            uint liveTime = Helper.GetFishLivingTime(localFishData, uuid);
            Debug.LogError("fish local liveTime == " + liveTime);
            Debug.LogError("fish local id == " + fishid);

            // Config values come back as strings, so types are compared as "1" to "9" rather than
            // as numbers.
            string fishDetailType = (string)SluaConfigMgr.Instance().GetLuaTableValue("ShopFishConfig", fishid.ToString(), "fishdetailtype");
            if (fishDetailType == "1")
            {
                FishBaseEntity fish = world.CreateGoldFish(fishid, false, liveTime);
                fish.uuid = uuid;
                BgmMgr.Instance().PlayBirthSounds();
            }
            else if (fishDetailType == "2")
            {
                FishBaseEntity fish = world.CreateMeatFish(fishid, false, liveTime);
                fish.uuid = uuid;
                // For types 2, 3 and 4 the server's livetime overwrites the value the creator set;
                // the other types keep the locally saved live time.
                fish.livingTime.Num = ctrl.fishToBirth.values[i].livetime;
                
                BgmMgr.Instance().PlayBirthSounds();
            }
            else if (fishDetailType == "3")
            {
                FishBaseEntity fish = world.CreateTransFish(fishid, false, liveTime);
                fish.uuid = uuid;
                fish.livingTime.Num = ctrl.fishToBirth.values[i].livetime;

                BgmMgr.Instance().PlayBirthSounds();
            }
            else if (fishDetailType == "4")
            {
                // The food-fish and pick-up creators take only the id, so the local live time is
                // not passed to them.
                FishBaseEntity fish = world.CreateFoodFish(fishid);
                fish.uuid = uuid;
                fish.livingTime.Num = ctrl.fishToBirth.values[i].livetime;
                BgmMgr.Instance().PlayBirthSounds();
            }
            else if (fishDetailType == "5")
            {
                PetBaseEntity fish = world.CreateAttackBossPetFish(fishid, false, liveTime);
                fish.uuid = uuid;
                BgmMgr.Instance().PlayBirthSounds();
            }
            else if (fishDetailType == "6")
            {
                PetBaseEntity fish = world.CreateBirthFoodPetFish(fishid, false, liveTime);
                fish.uuid = uuid;
                BgmMgr.Instance().PlayBirthSounds();
            }
            else if (fishDetailType == "7")
            {
                PetBaseEntity fish = world.CreateFoodPetFish(fishid, false, liveTime);
                fish.uuid = uuid;
                BgmMgr.Instance().PlayBirthSounds();
            }
            else if (fishDetailType == "8")
            {
                PetBaseEntity fish = world.CreateGenerateMoneyPetFish(fishid, false, liveTime);
                fish.uuid = uuid;
                BgmMgr.Instance().PlayBirthSounds();
            }
            else if (fishDetailType == "9")
            {
                PetBaseEntity fish = world.CreatePickUpPetFish(fishid);
                fish.uuid = uuid;
                BgmMgr.Instance().PlayBirthSounds();
            }

        }
        // Runs once after the loop, including when the list is empty.
        world.InitAutoFeed();

    }

    void OnClickGetSupportCoin(System.Object obj)
    {
    }

    /// <summary>
    /// Spawns the top-bar fish. It refuses when the fish pool count has reached fishUplimit; for
    /// example, a limit of 10 with 10 fish is blocked. It charges the ShopFishConfig birthprice and
    /// then creates the fish by detail type 1 to 4.
    /// </summary>
    public void OnClickFirstFish(GameObject go, int i, string s)
    {
 
        if (avatar == null)
            avatar = (Avatar)KBEngineApp.app.player();

        if (avatar == null) return;
        if (avatar != null && avatar.fishUplimit.Num <= world.fishEntityPool.Count)
        {
            Helper.ShowMessageBox("", "鱼类容量到达上限，请提升您的等级来增加容量.在线时长每增加1秒，玩家经验值增加1点，下级所需经验可在玩家信息面板查看。");
            return;
        }
        string fishDetailType = (string)SluaConfigMgr.Instance().GetLuaTableValue("ShopFishConfig", curFirstId.ToString(), "fishdetailtype");

        // int.Parse throws if the config value is missing or not a number.
        int needCoin = int.Parse((string)SluaConfigMgr.Instance().GetLuaTableValue("ShopFishConfig", curFirstId.ToString(), "birthprice"));
        if (avatar.myCoin.Num < (ulong)needCoin)
        {
            Helper.ShowGetSupportMoney();
            return;
        }

        // The coin request is sent before the fish is created, and it is not undone if a creator
        // returns null.
        avatar.baseEntityCall.CS_reqUpdateCoin(-needCoin);
        Debug.LogError("fishDetailType == " + fishDetailType);

        if (fishDetailType == "1")
        {
            FishBaseEntity fish = world.CreateGoldFish(curFirstId, true, 0u);
            BgmMgr.Instance().PlayBirthSounds();
            if (fish != null)
            {
                // The client makes the uuid and sends it with CS_createFish, so the server record
                // and the local entity share the id that BirthFishByData later uses to rebuild the
                // fish and read its live time.
                uint mLiveUUID = Helper.GetRandomUUID();
                fish.uuid = mLiveUUID;
                avatar.baseEntityCall.CS_createFish(mLiveUUID, (ushort)curFirstId);
            }
        }
        else if (fishDetailType == "2")
        {
            FishBaseEntity fish = world.CreateMeatFish(curFirstId, true, 0u);
            BgmMgr.Instance().PlayBirthSounds();
            if (fish != null)
            {
                uint mLiveUUID = Helper.GetRandomUUID();
                fish.uuid = mLiveUUID;
                avatar.baseEntityCall.CS_createFish(mLiveUUID, (ushort)curFirstId);
            }
        }
        else if (fishDetailType == "3")
        {
            FishBaseEntity fish = world.CreateTransFish(curFirstId, true, 0u);
            BgmMgr.Instance().PlayBirthSounds();
            if (fish != null)
            {
                uint mLiveUUID = Helper.GetRandomUUID();
                fish.uuid = mLiveUUID;
                avatar.baseEntityCall.CS_createFish(mLiveUUID, (ushort)curFirstId);
            }
        }
        else if (fishDetailType == "4")
        {
            FishBaseEntity fish = world.CreateFoodFish(curFirstId);
            BgmMgr.Instance().PlayBirthSounds();
            if (fish != null)
            {
                uint mLiveUUID = Helper.GetRandomUUID();
                fish.uuid = mLiveUUID;
                avatar.baseEntityCall.CS_createFish(mLiveUUID, (ushort)curFirstId);
            }
        }
    }

    /// <summary>
    /// Works like OnClickFirstFish but for pets: it checks petUplimit against the pet pool and
    /// handles detail types 5 to 9.
    /// </summary>
    public void OnClickSecondFish(GameObject go, int i, string s)
    {
        if (avatar == null)
            avatar = (Avatar)KBEngineApp.app.player();

        if (avatar == null) return;
        if (avatar != null && avatar.petUplimit.Num <= world.petEntityPool.Count)
        {
            Helper.ShowMessageBox("", "宠物容量到达上限，请提升您的等级来增加容量.");
            return;
        }
        string fishDetailType = (string)SluaConfigMgr.Instance().GetLuaTableValue("ShopFishConfig", curSecondId.ToString(), "fishdetailtype");
        int needCoin = int.Parse((string)SluaConfigMgr.Instance().GetLuaTableValue("ShopFishConfig", curSecondId.ToString(), "birthprice"));
        if (avatar.myCoin.Num < (ulong)needCoin)
        {
            Helper.ShowGetSupportMoney();
            return;
        } 
        avatar.baseEntityCall.CS_reqUpdateCoin(-needCoin);
        Debug.LogError("petDetailType == " + fishDetailType);
        if (fishDetailType == "5")
        {
            PetBaseEntity fish = world.CreateAttackBossPetFish(curSecondId, true, 0u);
            BgmMgr.Instance().PlayBirthSounds();
            if (fish != null)
            {
                uint mLiveUUID = Helper.GetRandomUUID();
                fish.uuid = mLiveUUID;
                avatar.baseEntityCall.CS_createFish(mLiveUUID, (ushort)curSecondId);
                Debug.LogError("petDetailType == " + fishDetailType);
            }
        }
        else if (fishDetailType == "6")
        {
            PetBaseEntity fish = world.CreateBirthFoodPetFish(curSecondId, true, 0u);
            BgmMgr.Instance().PlayBirthSounds();
            if (fish != null)
            {
                uint mLiveUUID = Helper.GetRandomUUID();
                fish.uuid = mLiveUUID;
                avatar.baseEntityCall.CS_createFish(mLiveUUID, (ushort)curSecondId);
                Debug.LogError("petDetailType == " + fishDetailType);
            }
        }
        else if (fishDetailType == "7")
        {
            PetBaseEntity fish = world.CreateFoodPetFish(curSecondId, true, 0u);
            BgmMgr.Instance().PlayBirthSounds();
            if (fish != null)
            {
                uint mLiveUUID = Helper.GetRandomUUID();
                fish.uuid = mLiveUUID;
                avatar.baseEntityCall.CS_createFish(mLiveUUID, (ushort)curSecondId);
                Debug.LogError("petDetailType == " + fishDetailType);
            }
        }
        else if (fishDetailType == "8")
        {
            PetBaseEntity fish = world.CreateGenerateMoneyPetFish(curSecondId, true, 0u);
            BgmMgr.Instance().PlayBirthSounds();
            if (fish != null) 
            {
                uint mLiveUUID = Helper.GetRandomUUID();
                fish.uuid = mLiveUUID;
                avatar.baseEntityCall.CS_createFish(mLiveUUID, (ushort)curSecondId);
                Debug.LogError("petDetailType == " + fishDetailType);
            }
        }
        else if (fishDetailType == "9")
        {
            PetBaseEntity fish = world.CreatePickUpPetFish(curSecondId);
            BgmMgr.Instance().PlayBirthSounds();
            if (fish != null)
            {
                uint mLiveUUID = Helper.GetRandomUUID();
                fish.uuid = mLiveUUID;
                avatar.baseEntityCall.CS_createFish(mLiveUUID, (ushort)curSecondId);
                Debug.LogError("petDetailType == " + fishDetailType);
            }
        }
    }

    public void OnClickFishSelectBtn(GameObject go, int i, string s)
    {
        UIManager.CreateWin("FishSelectWin", false);
    }

    public void OnClickPetSelectBtn(GameObject go, int i, string s)
    {
        UIManager.CreateWin("PetSelectWin", false);
    }

    public void OnClickFishShopBtn(GameObject go, int i, string s)
    {
        UIManager.CreateWin("FishShopWin", false);
    }

    public void OnClickPetShopBtn(GameObject go, int i, string s)
    {
        UIManager.CreateWin("PetShopWin", false);
    }

    /// <summary>
    /// Shows the fish icon from "FishIcon/&lt;id&gt;" and the ShopFishConfig "coin" value, and
    /// saves the id under "FirstSelectFish". Called from AutoBind and through the SelectFishOnPanel
    /// event.
    /// </summary>
    public void SelectFishOnPanel(int id)
    {
        curFirstId = id;
        Debug.LogError("SelectFishOnPanel +" + id);
        Sprite sprite = Resources.Load<Sprite>("FishIcon/"+id);
        firstIcon.sprite = sprite;
        string amount = (string)SluaConfigMgr.Instance().GetLuaTableValue("ShopFishConfig", id.ToString(), "coin");
        firstCoinTxt.text = amount;
        Debug.LogError("SelectFishOnPanel amount+" + amount);
        PlayerPrefs.SetInt("FirstSelectFish", curFirstId);
    }

    /// <summary>
    /// Same as SelectFishOnPanel for the pet slot, saving under "SecondSelectFishId".
    /// </summary>
    public void SelectPetOnPanel(int id)
    {
        curSecondId = id;
        Debug.LogError("SelectPetOnPanel +" + id);
        Sprite sprite = Resources.Load<Sprite>("FishIcon/" + id);
        secondIcon.sprite = sprite;
        string amount = (string)SluaConfigMgr.Instance().GetLuaTableValue("ShopFishConfig", id.ToString(), "coin");
        secondCoinTxt.text = amount;
        Debug.LogError("SelectPetOnPanel amount+" + amount);
        PlayerPrefs.SetInt("SecondSelectFishId", curSecondId);
    }

    /// <summary>
    /// Also sets World.instance.curUseFood, so the world feeds with the food chosen here; the price
    /// comes from FoodPropConfig "foodcost".
    /// </summary>
    public void SelectFoodOnPanel(int id)
    {
        curThirdId = id;
        Sprite sprite = Resources.Load<Sprite>("FoodIcon/" + id);
        thirdIcon.sprite = sprite;
        string amount = (string)SluaConfigMgr.Instance().GetLuaTableValue("FoodPropConfig", id.ToString(), "foodcost");
        thirdCoinTxt.text = amount;
        PlayerPrefs.SetInt("SelectFoodId", curThirdId);
        World.instance.curUseFood = id;
    }

    /// <summary>
    /// Loads "headicon/&lt;id&gt;" from the avatar's head id; returns if there is still no player
    /// entity.
    /// </summary>
    public void UpdatePlayerHead()
    {
        if (avatar == null)
            avatar = (Avatar)KBEngineApp.app.player();

        if (avatar == null) return;
        int id = avatar.myHeadId.Num;
        Sprite sprite = Resources.Load<Sprite>("headicon/"+id);
        headIcon.sprite = sprite;
    }

    /// <summary>
    /// Shows or hides the rank and chat buttons from the avatar's flags. Runs at the end of
    /// AutoBind and again on the UpdateQudao event.
    /// </summary>
    public void UpdateQudao()
    {
        if (avatar == null)
            avatar = (Avatar)KBEngineApp.app.player();

        if (avatar == null) return;
        rankBtn.gameObject.SetActive(avatar.isRankOpen);
        chatBtn.gameObject.SetActive(avatar.isChatOpen);
    }


    /// <summary>
    /// The third argument is a method name looked up on this object. Renaming any of these methods
    /// means changing the string here and in UnInstallEvent.
    /// </summary>
    void InstallEvent()
    {
        KBEngine.Event.registerOut("UpdateQudao", this, "UpdateQudao");
        KBEngine.Event.registerOut("SelectFishOnPanel", this, "SelectFishOnPanel");
        KBEngine.Event.registerOut("SelectPetOnPanel", this, "SelectPetOnPanel");
        KBEngine.Event.registerOut("UpdateCoinText", this, "UpdateCoinText");
        KBEngine.Event.registerOut("UpdateDimondText", this, "UpdateDimondText");
        KBEngine.Event.registerOut("SelectFoodOnPanel", this, "SelectFoodOnPanel");
        KBEngine.Event.registerOut("UpdatePlayerHead", this, "UpdatePlayerHead");
    }

    /// <summary>
    /// Must mirror InstallEvent name for name, or a destroyed window stays registered for that
    /// event.
    /// </summary>
    void UnInstallEvent()
    {
        KBEngine.Event.deregisterOut("UpdateQudao", this, "UpdateQudao");
        KBEngine.Event.deregisterOut("SelectFishOnPanel", this, "SelectFishOnPanel");
        KBEngine.Event.deregisterOut("SelectPetOnPanel", this, "SelectPetOnPanel");
        KBEngine.Event.deregisterOut("UpdateCoinText", this, "UpdateCoinText");
        KBEngine.Event.deregisterOut("UpdateDimondText", this, "UpdateDimondText");
        KBEngine.Event.deregisterOut("SelectFoodOnPanel", this, "SelectFoodOnPanel");
        KBEngine.Event.deregisterOut("UpdatePlayerHead", this, "UpdatePlayerHead");

    }

    /// <summary>
    /// Sets ctrl.win so controller callbacks reach this window, and takes root from the
    /// controller's window object.
    /// </summary>
    void InitSetting()
    {
        controller = UIManager.GetWinController(wName);
        ctrl = (MainWinController)controller;
        ctrl.win = this;
        root = controller.winObject.transform;
        avatar = (Avatar)KBEngine.KBEngineApp.app.player();
    }

    /// <summary>
    /// Order matters: InitSetting provides root, ctrl and avatar for AutoBind, and events are
    /// installed last so none arrive before the widgets are bound.
    /// </summary>
    public override void Start()
    {
        InitSetting();
        AutoBind();
        InstallEvent();
    }

    public override void OnDestroy()
    {
        // Deregistering first stops KBEngine events from calling into widgets that are being
        // destroyed.
        UnInstallEvent();
        // Start begins a new countdown when the window is made again.
        bossTimer.Kill();
    }

    public override void OnEnable()
    {

    }

    public override void OnDisable()
    {

    }
}

/// <summary>
/// Receives server callbacks for the main window and forwards them through win.
/// </summary>
public class MainWinController : WinController
{
    /// <summary>
    /// Latest fish list from the server, read by MainWin.BirthFishByData.
    /// </summary>
    public FISH_DATA_LIST fishToBirth;

    /// <summary>
    /// Set by MainWin.InitSetting; null until the window has started.
    /// </summary>
    public MainWin win;
    public MainWinController(string uiName) : base(uiName)
    {

    }

    /// <summary>
    /// Stores the list before calling the window because BirthFishByData reads it from this field,
    /// not from a parameter.
    /// </summary>
    public void SC_sendFishes(FISH_DATA_LIST arg1)
    {
        fishToBirth = arg1;
        win.BirthFishByData();
    }

    /// <summary>
    /// Skipped while no window is attached. The new level is read from the avatar by UpdateWeapon,
    /// so arg1 is not used here.
    /// </summary>
    public void SC_UnlockGunUpdate(ushort arg1)
    {
        if (win != null)
        {
            win.UpdateWeapon();
        }
    }
}
