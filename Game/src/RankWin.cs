/*
 * Shows a paged leaderboard with three boards (coin, diamond, level) and the player's own standing
 * on the chosen board. Start resolves the controller, the window root and the player avatar.
 * AutoBind then wires the buttons and registers the window with RankWinController, so server
 * replies reach ShowRankData. Board buttons and page arrows only send CS_reqRank requests. The
 * visible page changes when the reply arrives and is stored in the tmp fields, and the grid then
 * redraws each row through OnShowCell. tmpRankData, tmpPage, tmpType and tmpTotalPage therefore
 * hold the last reply, shared by the arrows and the cell renderer.
 */
using UI.Controller;
using UnityEngine;
using UnityEngine.UI;

public class RankWin : WinMonoBase
{
	/// <summary>
	/// Key passed to UIManager both to fetch this window's controller and to destroy the window, so
	/// it must match the name the window is registered under.
	/// </summary>
	private string wName = "RankWin";

	//ui元素对应字段
	private ControllerBase controller;
	/// <summary>
	/// Same object as controller, cast once in InitSetting; AutoBind stores this window in its win
	/// field so replies can be forwarded here.
	/// </summary>
	private RankWinController ctrl;
    //根节点下Transform
	private Transform root;

    private ButtonListener closeBtn;
    private ButtonListener mask;
    private Avatar avatar;


    private ButtonListener coinBtn;
    private ButtonListener dimondBtn;
    private ButtonListener lvBtn;

    /// <summary>
    /// Each board button has a light and a dark sibling; after OnClickLeftBtn runs with 1 to 3,
    /// exactly one of each pair is active, and the light one marks the selected board.
    /// </summary>
    private GameObject coinBtnLight;
    private GameObject coinBtnDark;

    private GameObject dimondBtnLight;
    private GameObject dimondBtnDark;

    private GameObject lvBtnLight;
    private GameObject lvBtnDark;

    public GridCellMgr contentGrid;

    public UnityEngine.UI.Button leftArrow;
    public UnityEngine.UI.Button rightArrow;
    public UnityEngine.UI.Text pageInfo;
    /// <summary>
    /// State of the last server reply. OnShowCell reads rows by index and the arrows derive the
    /// next request from these values, and they change only in ShowRankData.
    /// </summary>
    public KBEngine.RANKDATA_LIST tmpRankData;
    public int tmpPage;
    public int tmpType;
    public int tmpTotalPage;

    /// <summary>
    /// The player's own row under myrank, filled by OnClickLeftBtn from the avatar's stored values
    /// rather than from the reply.
    /// </summary>
    private GameObject myCoinIcon;
    private GameObject myDimondIcon;
    private GameObject myLvIcon;
    private UnityEngine.UI.Text myValue;
    private UnityEngine.UI.Text myRank;
    private UnityEngine.UI.Text myName;
    private UnityEngine.UI.Image myicon;

    public ButtonListener leftPageBtn;
    public ButtonListener rightPageBtn;

    public RankWin(string sname)
		: base(sname)
	{

	}

	#region 按钮事件

	//关闭
    private void CloseWin(GameObject go,int i,string s)
    {
        UIManager.DestroyWin(wName);
    }

    /// <summary>
    /// Selects a board: i is 1 for coin, 2 for diamond and 3 for level, as bound in AutoBind. It
    /// highlights the chosen button, requests page 1 of that board, and fills the player's own row
    /// from the avatar's cached rank and value. Any other i only refreshes the name.
    /// </summary>
    public void OnClickLeftBtn(GameObject go, int i, string s)
    {
        if (i == 1)
        {
            coinBtnLight.gameObject.SetActive(true);
            coinBtnDark.gameObject.SetActive(false);
            dimondBtnLight.gameObject.SetActive(false);
            dimondBtnDark.gameObject.SetActive(true);
            lvBtnLight.gameObject.SetActive(false);
            lvBtnDark.gameObject.SetActive(true);
            // This only asks for the data; the grid keeps showing the previous board until the
            // reply reaches ShowRankData.
            avatar.baseEntityCall.CS_reqRank(1, (byte)RANK_TYPE.RANK_TYPE_TOP20, (byte)RANK_WORLD_TYPE.RANK_WORLD_TYPE_COIN);

            myCoinIcon.gameObject.SetActive(true);
            myDimondIcon.gameObject.SetActive(false);
            myLvIcon.gameObject.SetActive(false);
            // A rank of 0 means the player is not on the board and shows 未上榜 (not ranked); rank 7
            // shows 第7名 (7th place).
            myRank.text = avatar.myCoinRank.Num == 0 ? "未上榜" : "第" + avatar.myCoinRank.Num + "名";
            myValue.text = avatar.myCoin.Num.ToString();
            // The sprite path is the folder plus the numeric head id, so id 3 loads headicon/3; a
            // missing asset gives a null sprite.
            Sprite headSprite = Resources.Load<Sprite>("headicon/" + avatar.myHeadId.Num);
            myicon.sprite = headSprite;

        }else if (i == 2)
        {
            coinBtnLight.gameObject.SetActive(false);
            coinBtnDark.gameObject.SetActive(true);
            dimondBtnLight.gameObject.SetActive(true);
            dimondBtnDark.gameObject.SetActive(false);
            lvBtnLight.gameObject.SetActive(false);
            lvBtnDark.gameObject.SetActive(true);
            avatar.baseEntityCall.CS_reqRank(1, (byte)RANK_TYPE.RANK_TYPE_TOP20, (byte)RANK_WORLD_TYPE.RANK_WORLD_TYPE_DIMOND);
            myCoinIcon.gameObject.SetActive(false);
            myDimondIcon.gameObject.SetActive(true);
            myLvIcon.gameObject.SetActive(false);
            myRank.text = avatar.myDimondRank.Num == 0 ? "未上榜" : "第" + avatar.myDimondRank.Num + "名";
            myValue.text = avatar.myDimond.Num.ToString();
            Sprite headSprite = Resources.Load<Sprite>("headicon/" + avatar.myHeadId.Num);
            myicon.sprite = headSprite;

        }else if (i == 3)
        {
            coinBtnLight.gameObject.SetActive(false);
            coinBtnDark.gameObject.SetActive(true);
            dimondBtnLight.gameObject.SetActive(false);
            dimondBtnDark.gameObject.SetActive(true);
            lvBtnLight.gameObject.SetActive(true);
            lvBtnDark.gameObject.SetActive(false);
            avatar.baseEntityCall.CS_reqRank(1, (byte)RANK_TYPE.RANK_TYPE_TOP20, (byte)RANK_WORLD_TYPE.RANK_WORLD_TYPE_LEVEL);
            myCoinIcon.gameObject.SetActive(false);
            myDimondIcon.gameObject.SetActive(false);
            myLvIcon.gameObject.SetActive(true);
            myRank.text = avatar.myLvRank.Num == 0 ? "未上榜" : "第" + avatar.myLvRank.Num + "名";
            myValue.text = avatar.myLv.Num.ToString();
            Sprite headSprite = Resources.Load<Sprite>("headicon/" + avatar.myHeadId.Num);
            myicon.sprite = headSprite;
        }
        // Set for every i, including values outside 1 to 3.
        myName.text = avatar.myName;
    }

    /// <summary>
    /// Grid callback for one cell: i indexes tmpRankData.values, and go is the cell whose children
    /// are found by name. It reads the row from tmpRankData, so it can only run after ShowRankData
    /// has stored a reply.
    /// </summary>
    public void OnShowCell(GameObject go, int i, int realIdx)
    {
        
        KBEngine.RANKDATA data = tmpRankData.values[i];
        GameObject rankbg1 = go.transform.Find("rankbg1").gameObject;
        GameObject rankbg2 = go.transform.Find("rankbg2").gameObject;
        GameObject rankbg3 = go.transform.Find("rankbg3").gameObject;
        GameObject rankbg4 = go.transform.Find("rankbg4").gameObject;
        UnityEngine.UI.Text NormalRank = go.transform.Find("NormalRank").GetComponent<UnityEngine.UI.Text>();
        UnityEngine.UI.Image icon = go.transform.Find("head").GetComponent<UnityEngine.UI.Image>();
        Sprite s = Resources.Load<Sprite>("headicon/" + data.headId);
        icon.sprite = s;
        // Absolute rank: the page offset counts four places per page, plus the row's idx from the
        // reply, so page 3 with idx 2 gives (3-1)*4+2 = 10.
        int tmpidx = (tmpPage - 1) * 4 + data.idx;
        // Places 1, 2 and 3 each get their own background and hide the number. Every other value,
        // including 0 or a negative one, uses rankbg4 and prints the number.
        if (tmpidx == 1)
        {
            rankbg1.gameObject.SetActive(true);
            rankbg2.gameObject.SetActive(false);
            rankbg3.gameObject.SetActive(false);
            rankbg4.gameObject.SetActive(false);
            NormalRank.gameObject.SetActive(false);
        }
        else if (tmpidx == 2)
        {
            rankbg1.gameObject.SetActive(false);
            rankbg2.gameObject.SetActive(true);
            rankbg3.gameObject.SetActive(false);
            rankbg4.gameObject.SetActive(false);
            NormalRank.gameObject.SetActive(false);
        }
        else if (tmpidx == 3)
        {
            rankbg1.gameObject.SetActive(false);
            rankbg2.gameObject.SetActive(false);
            rankbg3.gameObject.SetActive(true);
            rankbg4.gameObject.SetActive(false);
            NormalRank.gameObject.SetActive(false);
        }
        else
        {
            rankbg1.gameObject.SetActive(false);
            rankbg2.gameObject.SetActive(false);
            rankbg3.gameObject.SetActive(false);
            rankbg4.gameObject.SetActive(true);
            NormalRank.gameObject.SetActive(true);
            NormalRank.text = tmpidx.ToString();
        }

        go.transform.Find("name").GetComponent<UnityEngine.UI.Text>().text = data.name;
        UnityEngine.UI.Text valueText = go.transform.Find("value").GetComponent<UnityEngine.UI.Text>();
        GameObject coinIcon = go.transform.Find("coin").gameObject;
        GameObject dimondIcon = go.transform.Find("dimond").gameObject;
        GameObject lvIcon = go.transform.Find("Lv").gameObject;
        // tmpType is the board byte from the reply: 1 shows coins, 2 diamonds, 3 level. Any other
        // value leaves the cell's value text and icons as they were.
        if (tmpType == 1)
        {
            coinIcon.gameObject.SetActive(true);
            dimondIcon.gameObject.SetActive(false);
            lvIcon.gameObject.SetActive(false);
            valueText.text = data.coin.ToString();
        }
        else if (tmpType == 2)
        {
            coinIcon.gameObject.SetActive(false);
            dimondIcon.gameObject.SetActive(true);
            lvIcon.gameObject.SetActive(false);
            valueText.text = data.dimond.ToString();
        }
        else if (tmpType == 3)
        {
            coinIcon.gameObject.SetActive(false);
            dimondIcon.gameObject.SetActive(false);
            lvIcon.gameObject.SetActive(true);
            valueText.text = data.level.ToString();
        }
    }

    /// <summary>
    /// arg1 is the rows, arg2 the total page count, arg3 the current page, and arg4 the board type.
    /// The fields are stored before the empty check, so the paging state still moves forward when
    /// the reply has no rows, and the grid is emptied to stay in step with them.
    /// </summary>
    public void ShowRankData(KBEngine.RANKDATA_LIST arg1, ushort arg2, ushort arg3, byte arg4)
    {
        tmpRankData = arg1;
        tmpTotalPage = arg2;
        tmpPage = arg3;
        tmpType = arg4;
        // Looked up again from the hierarchy on every reply, replacing whatever pageInfo held.
        pageInfo = root.Find("Container/panelbg/Text").GetComponent<Text>();
        if (arg1.values.Count == 0)
        {
            // An empty page hides the previous cells; the page text stays.
            contentGrid.Init(0, OnShowCell);
            return;
        }
        // All three board types redraw the grid the same way. A type outside 1 to 3 skips the
        // redraw but still updates the page text below; page 2 of 5 shows 2/5.
        if (arg4 == 1)
        {
            contentGrid.Init(arg1.values.Count, OnShowCell);
        }
        else if (arg4 == 2)
        {
            contentGrid.Init(arg1.values.Count, OnShowCell);
        }
        else if (arg4 == 3)
        {
            contentGrid.Init(arg1.values.Count, OnShowCell);
        }
        pageInfo.text = tmpPage + "/" + tmpTotalPage;
    }

    #endregion//按钮事件
    #region private Funs
    /// <summary>
    /// 绑定组件
    /// </summary>
	private void AutoBind()
	{
		// Registering here lets RankWinController.SC_sendRankList forward replies; before this
		// runs, its null check drops them.
		ctrl.win = this;
        closeBtn = root.transform.Find("Container/panelbg/closebtn").GetComponent<ButtonListener>();
        closeBtn.BindClick(CloseWin);
        coinBtn = root.transform.Find("Container/panelbg/btnpanel/coin/btn").GetComponent<ButtonListener>();
        dimondBtn = root.transform.Find("Container/panelbg/btnpanel/dimond/btn").GetComponent<ButtonListener>();
        lvBtn = root.transform.Find("Container/panelbg/btnpanel/lvrank/btn").GetComponent<ButtonListener>();
        // The int given with each binding arrives as i in OnClickLeftBtn and picks the board.
        coinBtn.BindClick(OnClickLeftBtn,1);
        dimondBtn.BindClick(OnClickLeftBtn,2);
        lvBtn.BindClick(OnClickLeftBtn,3);

        // Each button's light and dark highlights are its siblings, found through its parent.
        coinBtnLight = coinBtn.transform.parent.Find("light").gameObject;
        coinBtnDark = coinBtn.transform.parent.Find("dark").gameObject;

        dimondBtnLight = dimondBtn.transform.parent.Find("light").gameObject;
        dimondBtnDark = dimondBtn.transform.parent.Find("dark").gameObject;

        lvBtnLight = lvBtn.transform.parent.Find("light").gameObject;
        lvBtnDark = lvBtn.transform.parent.Find("dark").gameObject;

        contentGrid = root.Find("Container/panelbg/Scroll/Content").GetComponent<GridCellMgr>();

        myCoinIcon = root.transform.Find("Container/panelbg/myrank/coin").gameObject;
        myDimondIcon = root.transform.Find("Container/panelbg/myrank/dimond").gameObject;
        myLvIcon = root.transform.Find("Container/panelbg/myrank/Lv").gameObject;
        myValue = root.transform.Find("Container/panelbg/myrank/value").GetComponent<Text>();
        myRank = root.transform.Find("Container/panelbg/myrank/rankvalue").GetComponent<Text>();
        myName = root.transform.Find("Container/panelbg/myrank/name").GetComponent<Text>();
        myicon = root.transform.Find("Container/panelbg/myrank/head").GetComponent<Image>();

        leftPageBtn = root.transform.Find("Container/panelbg/LeftArrow").GetComponent<ButtonListener>();
        leftPageBtn.BindClick(OnClickLeftArrow);
        rightPageBtn = root.transform.Find("Container/panelbg/RightArrow").GetComponent<ButtonListener>();
        rightPageBtn.BindClick(OnClickRightArrow);

        // Runs last because it uses every field bound above. It opens the window on the coin board
        // and sends the first request.
        OnClickLeftBtn(null, 1, "");
    }

    /// <summary>
    /// Requests the previous page of the current board. tmpPage changes only when the reply comes,
    /// so clicks made before then request the same page again.
    /// </summary>
    public void OnClickLeftArrow(GameObject go,int i,string s)
    {
        // Page 1, or 0 before any reply, has no previous page.
        if (tmpPage <= 1)
        {
            return;
        }
        ushort tmpreqpage = (ushort)(tmpPage - 1);
        // tmpType from the reply is reused as the board byte, so paging stays on the board the
        // server last answered for.
        avatar.baseEntityCall.CS_reqRank(tmpreqpage, (byte)RANK_TYPE.RANK_TYPE_TOP20, (byte)tmpType);
    }

    public void OnClickRightArrow(GameObject go, int i, string s)
    {
        // Nothing is sent on the last page; before any reply both values are 0, so this also
        // returns.
        if (tmpPage >= tmpTotalPage)
        {
            return;
        }
        ushort tmpreqpage = (ushort)(tmpPage + 1);
        avatar.baseEntityCall.CS_reqRank(tmpreqpage, (byte)RANK_TYPE.RANK_TYPE_TOP20, (byte)tmpType);
    }

    #endregion//私有方法
    /// <summary>
    /// 事件注册
    /// </summary>
    private void InstallEvent()
	{



	}
	/// <summary>
	/// 事件反注册
	/// </summary>
	private void UnInstallEvent()
	{

	}
    /// <summary>
    /// 初始化
    /// </summary>
    private void InitSetting()
	{
		// 获取控制器
		controller = UIManager.GetWinController(wName);
		// Direct cast: it throws if the registered controller is of another type.
		ctrl = (RankWinController)controller;
		//获取窗口的根节点Transform
		root = controller.winObject.transform;
        // The cast throws if the current player entity is of a type other than Avatar.
        avatar = (Avatar)KBEngine.KBEngineApp.app.player();

	}

	/// <summary>
	/// 初始化设定
	/// </summary>
	public override void Start()
	{
		// Order matters: AutoBind needs root, ctrl and avatar from InitSetting, and its closing
		// call to OnClickLeftBtn sends a request through avatar.
		InitSetting();
		AutoBind();
		InstallEvent();
	}

	/// <summary>
	/// 在窗口销毁前调用
	/// </summary>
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
}
