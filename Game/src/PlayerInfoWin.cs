/*
 * Fills the player info panel from the current Avatar: name, level, UID, coins, diamonds, fish and
 * pet limits, a live-time bar and the head image. Start runs InitSetting to fetch the window root
 * and the Avatar, then AutoBind to fill and bind everything, then InstallEvent to subscribe to the
 * UpdatePlayerName and UpdatePlayerHead events. OnDestroy removes both subscriptions. Clicking the
 * head opens a picker of 20 icons. Choosing one sends CS_changeHead and closes the picker; the
 * shown head changes only when UpdatePlayerHead runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UI.Controller;
using LitJson;
using Utils;
public class PlayerInfoWin : WinMonoBase
{

    private ControllerBase controller;
    private PlayerInfoWinController ctrl;
    private Transform root;

    private ButtonListener closeBtn;
    private ButtonListener mask;
    private Avatar avatar;
    private Image slider;
    private Text sliderText;
    private Text myname;
    private Text level;
    private Text mycoin;
    private Text mydimond;
    private Text fishUplimit;
    private Text petUplimit;
    private Text uid;
    private Image head;
    private ButtonListener headbtn;
    private ButtonListener changeNameBtn;

    private GridCellMgr grid;

    private GameObject panel;

    private string wName = "PlayerInfoWin";

    public PlayerInfoWin(string sname) : base(sname)
    {

    }

    //退出界面
    private void CloseWin(GameObject go, int i, string s)
    {
        UIManager.DestroyWin(wName);
    }

    private void AutoBind()
    {
        // The mask object serves as the close button, so clicking it closes the whole window.
        closeBtn = root.Find("mask").GetComponent<ButtonListener>();
        closeBtn.BindClick(CloseWin);

        slider = root.Find("Container/fill").GetComponent<Image>();
        // Live time wraps into a 0 to 8639 cycle: 10000 gives 1360, a bar filled to about 0.157
        // and the text "1360/8640".
        uint livetime = avatar.livetime.Num % 8640;//玩家的存活时间

        slider.fillAmount = livetime / 8640f;
        sliderText = root.Find("Container/exp").GetComponent<Text>();
        sliderText.text = livetime.ToString() + "/8640";

        myname = root.Find("Container/Text").GetComponent<Text>();
        myname.text = avatar.myName;

        level = root.Find("Container/level").GetComponent<Text>();
        level.text = "LV." + avatar.myLv.Num;

        uid = root.Find("Container/UID").GetComponent<Text>();
        uid.text = "UID: " + avatar.dbid.Num;

        mycoin = root.Find("Container/darkbg/coinText").GetComponent<Text>();
        mycoin.text = avatar.myCoin.Num.ToString();

        mydimond = root.Find("Container/darkbg/dimondText").GetComponent<Text>();
        mydimond.text = avatar.myDimond.Num.ToString();

        fishUplimit = root.Find("Container/darkbg/fishuplimit").GetComponent<Text>();
        fishUplimit.text = avatar.fishUplimit.Num.ToString();

        petUplimit = root.Find("Container/darkbg/petuplimit").GetComponent<Text>();
        petUplimit.text = avatar.petUplimit.Num.ToString();


        head = root.Find("Container/kuang/Head").GetComponent<Image>();

        headbtn = root.Find("Container/kuang/Head").GetComponent<ButtonListener>();

        headbtn.BindClick(OnClickHeadBtn);

        changeNameBtn = root.Find("Container/changename").GetComponent<ButtonListener>();

        changeNameBtn.BindClick(OnClickChangeBtn);

        int headId = avatar.myHeadId.Num;

        // Head images are loaded from Resources at headicon/<id>.
        Sprite headicon = Resources.Load<Sprite>("headicon/" + headId);
        head.sprite = headicon;

        panel = root.Find("Container/selectheadpanel").gameObject;

        grid = root.Find("Container/selectheadpanel/Scroll/Content").GetComponent<GridCellMgr>();

        // Fills 20 picker cells through OnShowItem, one for each head image.
        grid.Init(20, OnShowItem);

        // The picker stays hidden until the head is clicked.
        panel.gameObject.SetActive(false);
    }

    private void OnClickChangeBtn(GameObject go, int i, string s)
    {
        UIManager.CreateWin("ChangeNameWin");
    }

    private void OnClickMask(GameObject go, int i, string s)
    {
        panel.gameObject.SetActive(false);
    }

    private void OnClickSelectHead(GameObject go, int i, string s)
    {
        // Head ids here run from 1 to 20, so the byte cast keeps them whole.
        avatar.baseEntityCall.CS_changeHead((byte)i);
        panel.gameObject.SetActive(false);
    }

    private void OnShowItem(GameObject go, int i, int s)
    {
        // Cell index 0 maps to head id 1, so the picker covers heads 1 to 20.
        int headid = i + 1;
        Image head = go.transform.Find("head").GetComponent<Image>();
        Sprite headicon = Resources.Load<Sprite>("headicon/" + headid);
        head.sprite = headicon;
        go.transform.Find("head").GetComponent<ButtonListener>().BindClick(OnClickSelectHead, headid);

    }

    private void OnClickHeadBtn(GameObject go, int i, string s)
    {
        panel.gameObject.SetActive(true);
    }


    //只需要更新头像
    public void UpdatePlayerHead()
    {
        int headId = avatar.myHeadId.Num;
        Sprite headicon = Resources.Load<Sprite>("headicon/" + headId);
        head.sprite = headicon;
    }

    /// <summary>
    /// Rereads the name from the Avatar; it is reached through the UpdatePlayerName event.
    /// </summary>
    public void UpdatePlayerName()
    {
        myname.text = avatar.myName;
    }


    private void InstallEvent()
    {
        // Handlers are looked up by method name, so these strings must match the public methods
        // UpdatePlayerName and UpdatePlayerHead.
        KBEngine.Event.registerOut("UpdatePlayerName", this, "UpdatePlayerName");
        KBEngine.Event.registerOut("UpdatePlayerHead", this, "UpdatePlayerHead");

    }

    private void UnInstallEvent()
    {
        // Removes the same two registrations that InstallEvent made.
        KBEngine.Event.deregisterOut("UpdatePlayerName", this, "UpdatePlayerName");
        KBEngine.Event.deregisterOut("UpdatePlayerHead", this, "UpdatePlayerHead");

    }


    private void InitSetting()
    {
        controller = UIManager.GetWinController("PlayerInfoWin");
        ctrl = (PlayerInfoWinController)controller;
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
