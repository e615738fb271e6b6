/*
 * Window with two tabs, automatic feeding and automatic pickup, each of which must be bought with
 * 150 diamonds before it can be switched on or off. Start runs InitSetting to cache the root and
 * player, then AutoBind to find the widgets, restore the saved feed rate and draw both button
 * states. InstallEvent then lets server unlock notices reach UnlockAutoFeed and UnlockAutoPickUp.
 * The feed slider sets how many feeds run per minute and writes the interval into the player
 * entity. On/off choices go to BgmMgr and are mirrored into World.instance flags.
 */
using System;
using SLua;
using UI.Controller;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Utils;
using KBEngine;

public class MachineWin : WinMonoBase
{
    string wName = "MachineWin";

    public MachineWin(string sname) : base(sname)
    {
    }
    UI.Controller.ControllerBase controller;
    MachineWinController ctrl;
    Transform root;
    ButtonListener closeBtn;
    ButtonListener mask;
    Avatar avatar;
    GameObject FishScroll;
    GameObject PetScroll;
    ButtonListener fishBtn;
    ButtonListener petBtn;
    GameObject fishLight;
    GameObject fishDark;
    GameObject petLight;
    GameObject petDark;
    Text feedPerMinText;
    Slider feedSlider;
    /// <summary>
    /// Feeds per minute derived from the slider, also shown in feedPerMinText.
    /// </summary>
    int cosePerMin = 0;

    ButtonListener autoFeedUnlockBtn;
    ButtonListener autoFeedOpenBtn;
    ButtonListener autoFeedCloseBtn;

    ButtonListener autoPickUpUnlockBtn;
    ButtonListener autoPickUpOpenBtn;
    ButtonListener autoPickUpCloseBtn;

    void CloseWin(GameObject go, int i, string s)
    {
        UIManager.DestroyWin(wName, false);
    }

    #region 自动喂养
    /// <summary>
    /// Tab switch: lights the fish button, dims the pet one and shows only the auto-feed panel.
    /// OnClickPetBtn does the reverse.
    /// </summary>
    void OnClickFishBtn(GameObject go, int i, string s)
    {
        fishLight.gameObject.SetActive(true);
        fishDark.gameObject.SetActive(false);
        petLight.gameObject.SetActive(false);
        petDark.gameObject.SetActive(true);

        FishScroll.gameObject.SetActive(true);
        PetScroll.gameObject.SetActive(false);
    }
    void OnClickPetBtn(GameObject go, int i, string s)
    {
        fishLight.gameObject.SetActive(false);
        fishDark.gameObject.SetActive(true);
        petLight.gameObject.SetActive(true);
        petDark.gameObject.SetActive(false);

        FishScroll.gameObject.SetActive(false);
        PetScroll.gameObject.SetActive(true);
    }

    /// <summary>
    /// Converts the slider fraction into feeds per minute at 12 per fish, rounded: f=0.5 with 10
    /// fish gives 60, so defaultDeltaTime becomes 1 second. The current deltaTime is lowered to the
    /// new interval when that is shorter, so a faster rate applies without waiting out the old one.
    /// When the count rounds to 0, the float division gives positive infinity and Min leaves
    /// deltaTime unchanged. Both the fraction and the count are saved in PlayerPrefs.
    /// </summary>
    public void OnSliderValueChange(float f)
    {
        cosePerMin = Mathf.RoundToInt(f * World.instance.fishEntityPool.Count * 12);
        feedPerMinText.text = cosePerMin.ToString();
        World.instance.playerEntity.defaultDeltaTime = 60f / cosePerMin;
        World.instance.playerEntity.deltaTime = Mathf.Min(World.instance.playerEntity.deltaTime, World.instance.playerEntity.defaultDeltaTime);
        Debug.LogError("World.instance.playerEntity.defaultDeltaTime == " + World.instance.playerEntity.defaultDeltaTime);

        PlayerPrefs.SetFloat("AutoFeedAmount", f);
        PlayerPrefs.SetFloat("AutoFeedAmountPerMin", cosePerMin);
    }
    #endregion

    #region 事件绑定
    void AutoBind()
    {
        // Saved slider fraction, 0 when nothing was stored.
        float f = PlayerPrefs.GetFloat("AutoFeedAmount", 0);
        closeBtn = root.Find("Container/bg/bg1/closebtn").GetComponent<ButtonListener>();
        closeBtn.BindClick(CloseWin);

        FishScroll = root.Find("Container/bg/bg1/autofeed").gameObject;
        PetScroll = root.Find("Container/bg/bg1/autopickup").gameObject;

        feedPerMinText = root.Find("Container/bg/bg1/autofeed/cost").GetComponent<Text>();
        feedSlider = root.Find("Container/bg/bg1/autofeed/Slider").GetComponent<Slider>();
        // The listener is added before the value is set, so restoring a changed value runs
        // OnSliderValueChange. The lines after it repeat the calculation so the text and interval
        // are set even when the value does not change.
        feedSlider.onValueChanged.AddListener(OnSliderValueChange);
        feedSlider.value = f;
        cosePerMin = Mathf.RoundToInt(f * World.instance.fishEntityPool.Count * 12);
        feedPerMinText.text = cosePerMin.ToString();
        World.instance.playerEntity.defaultDeltaTime = 60f / cosePerMin;
        PetScroll.SetActive(false);

        fishLight = root.Find("Container/bg/bg1/fishbtn/light").gameObject;
        fishDark = root.Find("Container/bg/bg1/fishbtn/dark").gameObject;
        petLight = root.Find("Container/bg/bg1/petbtn/light").gameObject;
        petDark = root.Find("Container/bg/bg1/petbtn/dark").gameObject;
        fishBtn = root.Find("Container/bg/bg1/fishbtn").GetComponent<ButtonListener>();
        petBtn = root.Find("Container/bg/bg1/petbtn").GetComponent<ButtonListener>();
        fishBtn.BindClick(OnClickFishBtn);
        petBtn.BindClick(OnClickPetBtn);

        autoFeedUnlockBtn = root.Find("Container/bg/bg1/autofeed/unlock").GetComponent<ButtonListener>();
        autoFeedOpenBtn = root.Find("Container/bg/bg1/autofeed/open").GetComponent<ButtonListener>();
        autoFeedCloseBtn = root.Find("Container/bg/bg1/autofeed/close").GetComponent<ButtonListener>();
        autoPickUpUnlockBtn = root.Find("Container/bg/bg1/autopickup/unlock").GetComponent<ButtonListener>();
        autoPickUpOpenBtn = root.Find("Container/bg/bg1/autopickup/open").GetComponent<ButtonListener>();
        autoPickUpCloseBtn = root.Find("Container/bg/bg1/autopickup/close").GetComponent<ButtonListener>();
        // Both button sets need the buttons found above and the avatar cached by InitSetting.
        UpdateAutoFeedBtn();
        UpdateAutoPickupBtn();

        FishScroll.gameObject.SetActive(true);
        PetScroll.gameObject.SetActive(false);
    }
    #endregion

    #region 自动喂养
    /// <summary>
    /// Shows exactly one of three buttons. The unlock button shows while myUnlockAutoFeed is not 1.
    /// Otherwise the close button shows when BgmMgr reports auto-feed on, and the open button when
    /// it is off. The shown button gets its click handler bound here.
    /// </summary>
    public void UpdateAutoFeedBtn()
    {
        if (avatar.myUnlockAutoFeed.Num == 1)
        {
            autoFeedUnlockBtn.gameObject.SetActive(false);
            if (Singleton<BgmMgr>.Instance().GetAutoFeedOnOff())
            {
                autoFeedCloseBtn.gameObject.SetActive(true);
                autoFeedCloseBtn.BindClick(OnClickAutoFeedCloseBtn);
                autoFeedOpenBtn.gameObject.SetActive(false);
            }
            else
            {
                autoFeedOpenBtn.gameObject.SetActive(true);
                autoFeedOpenBtn.BindClick(OnClickAutoFeedOpenBtn);
                autoFeedCloseBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            autoFeedUnlockBtn.gameObject.SetActive(true);
            autoFeedUnlockBtn.BindClick(OnClickAutoFeedUnlockBtn);
            autoFeedOpenBtn.gameObject.SetActive(false);
            autoFeedCloseBtn.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Saves the on state in BgmMgr, sets the world flag, then redraws so the close button replaces
    /// this one.
    /// </summary>
    void OnClickAutoFeedOpenBtn(GameObject obj, int i, string s)
    {
        Singleton<BgmMgr>.Instance().SetAutoFeedOnOff(true);
        World.instance.isAutoFeed = true;
        UpdateAutoFeedBtn();
    }
    void OnClickAutoFeedCloseBtn(GameObject obj, int i, string s)
    {
        Singleton<BgmMgr>.Instance().SetAutoFeedOnOff(false);
        World.instance.isAutoFeed = false;
        UpdateAutoFeedBtn();
    }
    /// <summary>
    /// Checks the 150-diamond price locally and asks the server to deduct it and unlock. The button
    /// changes only when the UnlockAutoFeed event arrives and calls UnlockAutoFeed.
    /// </summary>
    void OnClickAutoFeedUnlockBtn(GameObject obj, int i, string s)
    {
        if (avatar.myDimond.Num >= 150)
        {
            avatar.baseEntityCall.CS_reqUpdateDimond(-(150));
            avatar.baseEntityCall.CS_unlockAutoFeed();
        }
        else
            Helper.ShowMessageBox("", "钻石不足150，是否前往观看视频领取钻石?", null, OnClickGoGetDimond, null, null);
    }

    void OnClickGoGetDimond(System.Object obj)
    {
        // Leaves without any reward once the server time is past the ad cooldown time.
        if (Singleton<HeartBeat>.Instance().GetServerTime() > Singleton<ADSDK>.Instance().cooldownTime)
        {
            return;
        }

        // Either ad source qualifies when it has a cached video and videos left. Then 10 diamonds
        // are requested and the ad flow starts.
        if (Singleton<ADSDK>.Instance().csjCachedCnt > 0 &&
            Singleton<ADSDK>.Instance().csjRewardVideoLeft > 0 ||
            Singleton<ADSDK>.Instance().gdtCachedCnt > 0 &&
            Singleton<ADSDK>.Instance().gdtRewardVideoLeft > 0)
        {
            avatar.baseEntityCall.CS_reqUpdateDimond(10);

            Helper.ShowRewardDimondWin(10);
            Helper.GoWatchLimitTimeAd();
        }
    }
    #endregion

    #region 自动捡鱼
    /// <summary>
    /// Same three-state logic as UpdateAutoFeedBtn, driven by myUnlockAutoPickup and BgmMgr's
    /// pickup switch.
    /// </summary>
    public void UpdateAutoPickupBtn()
    {
        if (avatar.myUnlockAutoPickup.Num == 1)
        {
            autoPickUpUnlockBtn.gameObject.SetActive(false);
            if (Singleton<BgmMgr>.Instance().GetAutoPickUpOnOff())
            {
                autoPickUpCloseBtn.gameObject.SetActive(true);
                autoPickUpCloseBtn.BindClick(OnClickAutoPickUpCloseBtn);
                autoPickUpOpenBtn.gameObject.SetActive(false);
            }
            else
            {
                autoPickUpOpenBtn.gameObject.SetActive(true);
                autoPickUpOpenBtn.BindClick(OnClickAutoPickUpOpenBtn);
                autoPickUpCloseBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            autoPickUpUnlockBtn.gameObject.SetActive(true);
            autoPickUpUnlockBtn.BindClick(OnClickAutoPickUpUnlockBtn);
            autoPickUpOpenBtn.gameObject.SetActive(false);
            autoPickUpCloseBtn.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Saves the pickup state, sets World.instance.isAutoPick, then redraws the buttons. The close
    /// handler does the same with false.
    /// </summary>
    void OnClickAutoPickUpOpenBtn(GameObject obj, int i, string s)
    {
        Singleton<BgmMgr>.Instance().SetAutoPickUpOnOff(true);
        World.instance.isAutoPick = true;
        UpdateAutoPickupBtn();
    }
    void OnClickAutoPickUpCloseBtn(GameObject obj, int i, string s)
    {
        Singleton<BgmMgr>.Instance().SetAutoPickUpOnOff(false);
        World.instance.isAutoPick = false;
        UpdateAutoPickupBtn();
    }
    /// <summary>
    /// Same 150-diamond purchase as auto-feed. The UnlockAutoPickUp event triggers the redraw.
    /// </summary>
    void OnClickAutoPickUpUnlockBtn(GameObject obj, int i, string s)
    {
        if (avatar.myDimond.Num >= 150)
        {
            avatar.baseEntityCall.CS_reqUpdateDimond(-(150));
            avatar.baseEntityCall.CS_unlockAutoPickUp();
        }
        else
            Helper.ShowMessageBox("", "钻石不足150，是否前往观看视频领取钻石?", null, OnClickGoGetDimond, null, null);
    }
    #endregion

    /// <summary>
    /// Called by name through the UnlockAutoPickUp event registered in InstallEvent, so renaming it
    /// breaks that link.
    /// </summary>
    public void UnlockAutoPickUp()
    {
        UpdateAutoPickupBtn();
    }

    public void UnlockAutoFeed()
    {
        UpdateAutoFeedBtn();
    }


    #region 自带函数
    void InstallEvent()
    {
        // Method names are given as strings and must match the public methods above.
        // UnInstallEvent removes the same pairs on destroy.
        KBEngine.Event.registerOut("UnlockAutoFeed", this, "UnlockAutoFeed"); //注册事件
        KBEngine.Event.registerOut("UnlockAutoPickUp", this, "UnlockAutoPickUp"); //注册事件

    }
    void UnInstallEvent()
    {
        KBEngine.Event.deregisterOut("UnlockAutoFeed", this, "UnlockAutoFeed");
        KBEngine.Event.deregisterOut("UnlockAutoPickUp", this, "UnlockAutoPickUp");
    }
    void InitSetting()
    {
        controller = UIManager.GetWinController("MachineWin");
        ctrl = (MachineWinController)controller;
        root = controller.winObject.transform;

        avatar = (Avatar)KBEngineApp.app.player();
    }
    /// <summary>
    /// InitSetting must come first, since AutoBind and the button updates read root and avatar.
    /// </summary>
    public override void Start()
    {
        InitSetting();
        AutoBind();
        InstallEvent();
    }

    public override void OnDestroy()
    {
        UnInstallEvent();
    }

    public override void OnEnable()
    {

    }

    public override void OnDisable()
    {
    }
    #endregion
}
