/*
 * Pet shop window that lists the ShopFishConfig rows with fishtype "2", sorted by numeric id, and
 * lets the player buy one with diamonds. Each grid cell shows the pet's name, type, description,
 * diamond cost and icon. A pet whose id is in the Avatar's petUnlockStr shows a bought marker
 * instead of its cost. Clicking a cell highlights it and stores curBuyId, and the buy button sends
 * CS_UnlockPet for that id through the base entity. AutoBind stores this window in
 * PetShopWinController, whose unlock reply handler calls UpdateWin to redraw the cells.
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

public class PetShopWin : WinMonoBase
{
    private ControllerBase controller;
    private PetShopWinController ctrl;
    private Transform root;

    private ButtonListener mask;
    private Avatar avatar;
    private GridCellMgr cellMgr;

    private Image icon;
    private Text fishName;
    private Text type;
    private Text des;

    private List<LuaTable> fishList;

    private ButtonListener buyBtn;


    /// <summary>
    /// Id of the last pet cell clicked; 0 until one is clicked.
    /// </summary>
    private int curBuyId;

    private ButtonListener closeBtn;

    List<GameObject> lightBgList = new List<GameObject>();

    private string wName = "PetShopWin";

    public PetShopWin(string sname) : base(sname)
    {

    }

    //退出界面
    private void CloseWin(GameObject go, int i, string s)
    {
        UIManager.DestroyWin(wName);
    }

    /// <summary>
    /// Grid callback for cell go and sorted row idx. It fills in the cost from the "dimond" column,
    /// the name, the description and the icon from FishIcon/&lt;id&gt;, and sets the bought or
    /// unbought markers.
    /// </summary>
    public void OnShowPetCell(GameObject go, int idx, int realidx)
    {
        LuaTable tab = fishList[idx];//索引

        string ids = (string)tab["id"];
        int id = int.Parse(ids);
        string fishtype = (string)tab["fishtype"];
        string diamondcost = (string)tab["dimond"];
        string fishName = (string)tab["fishname"];
        string description = (string)tab["fishdes"];


        Text nameText = go.transform.Find("name").GetComponent<Text>();
        Text typeText = go.transform.Find("type").GetComponent<Text>();
        Text desText = go.transform.Find("des").GetComponent<Text>();
        Text costText = go.transform.Find("cost").GetComponent<Text>();
        GameObject dimondicon = go.transform.Find("dimondicon").gameObject;
        GameObject costTextParent = go.transform.Find("cost").gameObject;
        costText.text = diamondcost;

        GameObject lightbg = go.transform.Find("lightbg").gameObject;
        lightBgList.Add(lightbg);

        GameObject alreadybuyicon = go.transform.Find("alreadybuy").gameObject;

        Image icon = go.transform.Find("fishicon").GetComponent<Image>();
        Sprite fisicon = Resources.Load<Sprite>("FishIcon/" + ids);
        icon.sprite = fisicon;

        nameText.text = fishName;
        // Shows the raw fishtype value, which is always "2" after the filter in AutoBind, giving
        // "类型:2".
        typeText.text = "类型:" + fishtype;
        desText.text = description;

        // Both select buttons pass the pet id to the same handler, while the icon button's handler
        // has an empty body.
        go.transform.Find("btnSelect1").GetComponent<ButtonListener>().BindClick(OnClickSelectFish, id);
        go.transform.Find("btnSelect2").GetComponent<ButtonListener>().BindClick(OnClickSelectFish, id);
        go.transform.Find("fishicon").GetComponent<ButtonListener>().BindClick(OnClickFishIcon);

        // The unlock string lists the ids separated by commas; each is compared whole.
        if (avatar.petUnlockStr.Split(',').Contains(ids))//玩家已经购买了这只鱼
        {
            alreadybuyicon.gameObject.SetActive(true);
            dimondicon.gameObject.SetActive(false);
            costTextParent.SetActive(false);
        }
        else
        {
            alreadybuyicon.gameObject.SetActive(false);
            dimondicon.gameObject.SetActive(true);
            costTextParent.SetActive(true);
        }

    }

    private void SelectBtn(GameObject go)
    {
        for (int i = 0; i < lightBgList.Count; i++)
        {
            lightBgList[i].gameObject.SetActive(false);
        }
        // Lights only the highlight of the cell that owns the clicked button.
        go.transform.parent.Find("lightbg").gameObject.SetActive(true);
    }

    public void OnClickSelectFish(GameObject go, int i, string s)
    {
        SelectBtn(go);

        // Bought pets can be selected too; the buy button then sends nothing.
        curBuyId = i;

        Debug.LogError("Fish id == " + i);
    }

    public void OnClickFishIcon(GameObject go, int i, string s)
    {

    }

    private void OnClickBuyBtn(GameObject go, int i, string s)
    {
        // Fetches the player entity again so the bought check reads its current unlock string.
        avatar = KBEngine.KBEngineApp.app.player() as Avatar;
        // The id is cast to ushort, so ids above 65535 would wrap. Nothing is sent before a cell is
        // clicked (curBuyId 0) or for a pet already bought.
        if (curBuyId == 0 || avatar.petUnlockStr.Split(',').Contains(curBuyId.ToString()))
        {
            return;
        }
        avatar.baseEntityCall.CS_UnlockPet((ushort)curBuyId);//鱼和宠物一样
    }

    /// <summary>
    /// Redraws every cell so a newly bought pet shows its bought marker; curBuyId is left
    /// unchanged.
    /// </summary>
    public void UpdateWin()
    {
        cellMgr.Init(fishList.Count, OnShowPetCell);
    }

    private void AutoBind()
    {

        // Lets PetShopWinController reach this window when the unlock reply arrives.
        ctrl.win = this;
        cellMgr = root.Find("Container/bg/Scroll/Content").GetComponent<GridCellMgr>();
        //         <----------------- 这里是比较重要的一段 -------------->
        List<LuaTable> tabList = SluaConfigMgr.Instance().GetTableConfigTotalRow("ShopFishConfig");
        fishList = new List<LuaTable>();
        for (int i = 0; i < tabList.Count; i++)
        {
            if ((string)tabList[i]["fishtype"] == "2")//宠物在shopfish表中为2；
            {
                fishList.Add(tabList[i]);
            }
        }

        // Numeric order by id, so "9" comes before "10".
        fishList = fishList.OrderBy(fish => int.Parse((string)fish["id"])).ToList();


        cellMgr.Init(fishList.Count, OnShowPetCell);

        //         <---------------------------------------------------->
        buyBtn = root.Find("Container/bg/btn1").GetComponent<ButtonListener>();
        buyBtn.BindClick(OnClickBuyBtn);

        closeBtn = root.Find("Container/bg/closebtn").GetComponent<ButtonListener>();
        closeBtn.BindClick(CloseWin);

        //默认为未选中任何鱼
        for (int i = 0; i < lightBgList.Count; i++)
        {
            lightBgList[i].gameObject.SetActive(false);
        }

    }

    private void InstallEvent()
    {

    }

    private void UnInstallEvent()
    {

    }


    private void InitSetting()
    {
        controller = UIManager.GetWinController("PetShopWin");
        ctrl = (PetShopWinController)controller;
        root = controller.winObject.transform;
        avatar = KBEngine.KBEngineApp.app.player() as Avatar;
    }


    /// <summary>
    /// The order matters: AutoBind needs root, ctrl and avatar from InitSetting.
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
