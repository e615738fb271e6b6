/*
 * Shows a scrollable list of food types read from the FoodPropConfig table and lets the player
 * pick one or pay diamonds to unlock it. Start runs InitSetting, which links the window to its
 * FoodSelectWinController and caches the root and player, then AutoBind, which loads and sorts the
 * rows and fills the grid through the OnShowItem callback. Selecting a row fires the
 * SelectFoodOnPanel event with the food number. Unlocking sends diamond and unlock requests to the
 * server, and the controller later calls UpdateGrid to redraw the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SLua;
using UI.Controller;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Utils;
using KBEngine;
public class FoodSelectWin : WinMonoBase
{
    string wName = "FoodSelectWin";

    public FoodSelectWin(string sname) : base(sname)
    {
    }
    UI.Controller.ControllerBase controller;
    FoodSelectWinController ctrl;
    Transform root;
    ButtonListener closeBtn;
    ButtonListener mask;
    Avatar avatar;

    void CloseWin(GameObject go, int i, string s)
    {
        UIManager.DestroyWin(wName, false);
    }

    #region grid数据
    GridCellMgr grid;
    List<LuaTable> foodList;
    /// <summary>
    /// Called by the grid for each cell i. Row i stands for food number i+1 in the unlock check,
    /// the icon path and the server requests, so the rows must stay sorted by id. The first row is
    /// always selectable. Other rows show the select button only when i+1 appears in the
    /// comma-separated foodUnlockStr: with "2,4", rows 1 and 3 are selectable and row 2 shows the
    /// unlock button.
    /// </summary>
    void OnShowItem(GameObject go, int i, int s)
    {
        LuaTable food = foodList[i];
        string foodvalue = (string)food["foodvalue"];
        string foodcost = (string)food["foodcost"];
        Text des = go.transform.Find("desbg/Text").GetComponent<Text>();
        GameObject selectbtn = go.transform.Find("selectbtn").gameObject;
        selectbtn.GetComponent<ButtonListener>().BindClick(OnClickSelectBtn, i);
        GameObject unlockbtn = go.transform.Find("unlockbtn").gameObject;
        unlockbtn.GetComponent<ButtonListener>().BindClick(OnClickUnlockBtn, i, foodvalue);

        des.text = "每个饲料消耗" + foodcost + "金币,增加鱼的体力" + foodvalue + (".");
        if (i == 0)
        {
            selectbtn.gameObject.SetActive(true);
            unlockbtn.gameObject.SetActive(false);
        }
        else
        {
            if (avatar == null)
            {
                // Fetches the player entity if InitSetting has not cached it yet.
                avatar = (Avatar)KBEngineApp.app.player();
            }
            if (!avatar.foodUnlockStr.Split(',').Contains((i + 1).ToString()))
            {
                selectbtn.gameObject.SetActive(false);
                unlockbtn.gameObject.SetActive(true);
            }
            else
            {
                selectbtn.gameObject.SetActive(true);
                unlockbtn.gameObject.SetActive(false);
            }
        }

        Image bg = go.transform.Find("headbg/icon").GetComponent<Image>();
        Sprite sprite = Resources.Load<Sprite>("FoodIcon/" + (i + 1));
        bg.sprite = sprite;
    }

    /// <summary>
    /// Checks the 200-diamond price on the client, then asks the server to deduct it and unlock
    /// food number i+1. The rows change only when the controller's SC_UnlockFoodUpdate calls
    /// UpdateGrid. With too few diamonds, a message box offers OnClickGoGetDimond.
    /// </summary>
    void OnClickUnlockBtn(GameObject go, int i, string s)
    {
        if (avatar.myDimond.Num >= 200)
        {
            avatar.baseEntityCall.CS_reqUpdateDimond(-(200));
            avatar.baseEntityCall.CS_UnlockFood((ushort)(i + 1));

            Helper.ShowRewardFoodWin(i + 1);
        }
        else
            Helper.ShowMessageBox("", "钻石不足200，是否前往观看视频领取钻石?", null, OnClickGoGetDimond, null, null);
    }

    void OnClickGoGetDimond(System.Object obj)
    {
        // Leaves without any reward once the server time is past the ad cooldown time.
        if (Singleton<HeartBeat>.Instance().GetServerTime() > Singleton<ADSDK>.Instance().cooldownTime)
        {
            return;
        }

        // && binds tighter than ||, so either ad source qualifies when it has both a cached video
        // and videos left. Then 10 diamonds are requested and the ad flow starts.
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

    void OnClickSelectBtn(GameObject go, int i, string s)
    {
        KBEngine.Event.fireOut("SelectFoodOnPanel", i + 1); //选中食物
    }
    #endregion

    #region 更新UI
    /// <summary>
    /// Re-initialises the grid with the same rows, so OnShowItem re-reads foodUnlockStr for every
    /// cell.
    /// </summary>
    public void UpdateGrid()
    {
        grid.Init(foodList.Count, OnShowItem);
    }
    #endregion

    #region 事件绑定
    void AutoBind()
    {
        foodList = Singleton<SluaConfigMgr>.Instance().GetTableConfigTotalRow("FoodPropConfig");
        // Sorts by the numeric id so that the row index matches the food number. An id that is not
        // an integer makes int.Parse throw.
        foodList = foodList.OrderBy(food => int.Parse((string)food["id"])).ToList();
        grid = root.Find("Container/bg/Scroll/Content").GetComponent<GridCellMgr>();
        grid.Init(foodList.Count, OnShowItem);

        closeBtn = root.Find("Container/bg/bg1/closebtn").GetComponent<ButtonListener>();
        closeBtn.BindClick(CloseWin);
    }
    #endregion
    #region 自带函数
    void InstallEvent()
    {

    }
    void UnInstallEvent()
    {

    }
    void InitSetting()
    {
        controller = UIManager.GetWinController("FoodSelectWin");
        ctrl = (FoodSelectWinController)controller;
        ctrl.win = this;
        root = controller.winObject.transform;

        avatar = (Avatar)KBEngineApp.app.player();

    }
    /// <summary>
    /// InitSetting must run first: AutoBind needs root, and the grid cells read avatar.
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
