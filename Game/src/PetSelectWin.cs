/*
 * Shows the pets from ShopFishConfig (rows whose fishtype is "2") in a scrolling grid and lets the
 * player pick one that is already unlocked. Start runs InitSetting, which fetches the controller,
 * the window root and the player Avatar. Only then does AutoBind run, since it uses all three to
 * build the sorted pet list and fill the grid. Each cell checks its id against the Avatar's
 * petUnlockStr to show or hide its lock masks. Clicking an unlocked cell lights its highlight and
 * stores curSelectId, and the confirm button fires the SelectPetOnPanel event with that id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI.Controller;
using LitJson;
using Utils;
using SLua;
using System.Linq;

public class PetSelectWin : WinMonoBase
{
    private ControllerBase controller;
    private PetSelectWinController ctrl;
    private Transform root;

    private ButtonListener mask;
    private Avatar avatar;
    private List<LuaTable> fishList;
    private ButtonListener buyBtn;
    private ButtonListener closeBtn;
    private GridCellMgr cellMgr;

    /// <summary>
    /// Id of the last unlocked pet clicked; 0 means none has been picked yet.
    /// </summary>
    private int curSelectId;

    private string wName = "PetSelectWin";

    /// <summary>
    /// Highlight objects of every cell drawn so far, so a click can switch all of them off before
    /// lighting one.
    /// </summary>
    List<GameObject> lightBgList = new List<GameObject>();

    public PetSelectWin(string sname) : base(sname)
    {

    }

    //退出界面
    private void CloseWin(GameObject go, int i, string s)
    {
        UIManager.DestroyWin(wName);
    }

    /// <summary>
    /// Grid callback that fills cell go from sorted row idx: the coin cost, the icon loaded from
    /// Resources at FishIcon/&lt;id&gt;, and the lock masks.
    /// </summary>
    public void OnShowPetCell(GameObject go, int idx, int realidx)
    {
        LuaTable tab = fishList[idx]; //索引

        string ids = (string)tab["id"];
        int id = int.Parse(ids);
        string fishtype = (string)tab["fishtype"];

        string coincost = (string)tab["coin"];

        go.transform.Find("coin/Text").GetComponent<Text>().text = coincost;

        GameObject lightbg = go.transform.Find("lightbg").gameObject;
        lightBgList.Add(lightbg);

        GameObject mask = go.transform.Find("mask").gameObject;

        GameObject lockmask = go.transform.Find("lock").gameObject;

        Image icon = go.transform.Find("icon").GetComponent<Image>();
        Sprite fisicon = Resources.Load<Sprite>("FishIcon/" + ids);
        icon.sprite = fisicon;

        // The pet id is bound as the int argument that OnClickSelectFish receives.
        go.transform.Find("btn").GetComponent<ButtonListener>().BindClick(OnClickSelectFish, id);

        // The unlock string lists the ids separated by commas; each is compared whole.
        if (avatar.petUnlockStr.Split(',').Contains(ids))//玩家已经购买了这只鱼
        {
            mask.gameObject.SetActive(false);
            lockmask.gameObject.SetActive(false);
        }
        else
        {
            mask.gameObject.SetActive(true);
            lockmask.gameObject.SetActive(true);
        }


    }

    public void OnClickFinalSelectFishBtn(GameObject go, int i, string s)
    {
        // curSelectId is still 0 if nothing was clicked; a press with no choice sends nothing.
        if (curSelectId == 0)
        {
            return;
        }
        KBEngine.Event.fireOut("SelectPetOnPanel", new object[]{
            curSelectId
        });
    }

    private void SelectBtn(GameObject go)
    {
        for (int i = 0; i < lightBgList.Count; i++)
        {
            lightBgList[i].gameObject.SetActive(false);
        }
        // The clicked button's parent is the cell itself, so only that cell's highlight is lit.
        go.transform.parent.Find("lightbg").gameObject.SetActive(true);
    }

    public void OnClickSelectFish(GameObject go, int i, string s)
    {
        // A locked pet is ignored: nothing is highlighted and curSelectId keeps its earlier value.
        if (!avatar.petUnlockStr.Split(',').Contains(i.ToString()))
        {
            return;
        }
        SelectBtn(go);
        curSelectId = i;
        Debug.LogError("Fish id == " + i);
    }


    private void AutoBind()
    {
        // Gives the controller a reference back to this window.
        ctrl.win = this;
        cellMgr = root.Find("Container/panelbg/Scroll/Content").GetComponent<GridCellMgr>();
        //         <----------------- 这里是比较重要的一段 -------------->
        List<LuaTable> tabList = SluaConfigMgr.Instance().GetTableConfigTotalRow("ShopFishConfig");
        fishList = new List<LuaTable>();
        for (int i = 0; i < tabList.Count; i++)
        {
            if ((string)tabList[i]["fishtype"] == "2")
            {
                fishList.Add(tabList[i]);
            }
        }

        // Sorts by numeric id, so "9" comes before "10"; an id that is not a number makes
        // int.Parse throw.
        fishList = fishList.OrderBy(fish => int.Parse((string)fish["id"])).ToList();


        //         <---------------------------------------------------->
        cellMgr.Init(fishList.Count, OnShowPetCell);

        closeBtn = root.Find("Container/panelbg/closebtn").GetComponent<ButtonListener>();
        closeBtn.BindClick(CloseWin);


        // The bound value is curSelectId at bind time, but the handler reads the field, so the
        // latest valid click is what gets sent.
        root.Find("Container/panelbg/btn").GetComponent<ButtonListener>().BindClick(OnClickFinalSelectFishBtn, curSelectId);


    }

    private void InstallEvent()
    {

    }

    private void UnInstallEvent()
    {

    }


    private void InitSetting()
    {
        controller = UIManager.GetWinController("PetSelectWin");
        ctrl = (PetSelectWinController)controller;
        root = controller.winObject.transform;
        avatar = KBEngine.KBEngineApp.app.player() as Avatar;
    }


    /// <summary>
    /// InitSetting must come first because AutoBind reads root, ctrl and avatar.
    /// </summary>
    public override void Start()
    {
        this.InitSetting();
        this.AutoBind();
        this.InstallEvent();
    }

    public override void OnDestroy()
    {
        this.UnInstallEvent();
    }

    public override void OnEnable()
    {

    }

    public override void OnDisable()
    {

    }


}
