/*
 * Ranks regions by coin total, taken from the Avatar's provinceList. AutoBind sorts the entries by
 * coin in descending order, keeps the top total as maxValue and sets up the grid. The grid's
 * OnShowItem callback draws each cell's bar relative to that top value, along with the region name
 * from ProvinceConfig and the coin count. Start must run InitSetting first because AutoBind reads
 * avatar and root.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI.Controller;
using LitJson;
using Utils;
using System.Linq;
public class ProvinceRankWin : WinMonoBase
{
    private ControllerBase controller;
    private ProvinceRankWinController ctrl;
    private Transform root;

    private ButtonListener closeBtn;
    private ButtonListener mask;
    private Avatar avatar;
    private GridCellMgr grid;
    public ulong maxValue;
    private List<KBEngine.PROVINCEDATA> provinceSortedList;//这是排序完成的省份列表

    private string wName = "ProvinceRankWin";

    public ProvinceRankWin(string sname) : base(sname)
    {

    }

    //退出界面
    private void CloseWin(GameObject go, int i, string s)
    {
        UIManager.DestroyWin(wName);
    }

    public void OnShowItem(GameObject go, int i, int realidx)
    {


        Image slider = go.transform.Find("slider").GetComponent<Image>();

        KBEngine.PROVINCEDATA province = provinceSortedList[i];
        int provinceId = province.idx;
        // Bars are relative to the leader: 500 coins against a top of 2000 gives 0.25. If every
        // region has 0 coins, maxValue is 0 and every bar is empty.
        float sliderValue = maxValue == 0 ? 0 : (float)province.coin / maxValue;

        slider.fillAmount = sliderValue;

        Text name = go.transform.Find("Text").GetComponent<Text>();

        // Looks up the name in ProvinceConfig, using the region's idx as the row key.
        string provincename = (string)SluaConfigMgr.Instance().GetLuaTableValue("ProvinceConfig", provinceId.ToString(), "name");

        name.text = provincename;

        go.transform.Find("slider/icon/Text").GetComponent<Text>().text = province.coin.ToString();


    }

    private void AutoBind()
    {
        //List排序
        provinceSortedList = avatar.provinceList.values.OrderByDescending(province => province.coin).ToList();
        // After the descending sort, the first entry holds the highest coin total.
        maxValue = provinceSortedList[0].coin;

        closeBtn = root.Find("Container/panelbg/closebtn").GetComponent<ButtonListener>();
        closeBtn.BindClick(CloseWin);


        grid = root.Find("Container/panelbg/Scroll/Content").GetComponent<GridCellMgr>();

        // Draws 37 cells, where cell i shows the i-th region of the sorted list, so cell 0 is the
        // leader.
        grid.Init(37, OnShowItem);

    }

    private void InstallEvent()
    {

    }

    private void UnInstallEvent()
    {

    }


    private void InitSetting()
    {
        controller = UIManager.GetWinController("ProvinceRankWin");
        ctrl = (ProvinceRankWinController)controller;
        root = controller.winObject.transform;
        avatar = KBEngine.KBEngineApp.app.player() as Avatar;

    }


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
