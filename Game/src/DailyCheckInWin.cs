/*
 * Shows a 30-day check-in calendar. ReadData loads reward rows from one of two config tables,
 * chosen by the controller's totalMonthCheckIn, and the grid draws one cell per day. Only the cell
 * at index totalCheckIn gets a claim button, and only while todayCheckIn is 0. Clicking it
 * requests the sign-in and, for pet or diamond rewards, sends the matching extra request and shows
 * a reward window. The controller calls UpdateDailyGrid when the status changes.
 */
using UnityEngine;
using UI.Controller;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using DG;
using DG.Tweening;
using SLua;

public class DailyCheckInWin : WinMonoBase
{
	private UI.Controller.ControllerBase controller;

	private DailyCheckInWinController ctrl;


	private Transform root;
	private ButtonListener closeBtn;
	private ButtonListener mask;
	private Avatar avatar;

	private GridCellMgr dailyGridMgr;
	private ButtonListener dailyBtn;

	private string wName = "DailyCheckInWin";

	private List<LuaTable> dailyRewardList = new List<LuaTable>();

	/// <summary>
	/// Day labels indexed by the 0-based cell index, so cell 0 reads as day one; the 30 entries
	/// match the 30 grid cells.
	/// </summary>
	public string[] chinese = new string[]{"一","二","三","四","五","六","七","八","九","十",
		"十一","十二","十三","十四","十五","十六","十七","十八","十九","二十","二十一",
		"二十二","二十三","二十四","二十五","二十六","二十七","二十八","二十九","三十"};

	public DailyCheckInWin (string sname) : base (sname)
	{
	}

	void CloseWin (GameObject go, int i, string s)
	{
		UIManager.DestroyWin (wName, false);
	}

	void OnClickCell (GameObject go, int i, string s)
	{
		// The sign-in request is sent for every reward type; s and i come from the binding in
		// OnShowDailyItem, where "2" carries the pet's fishId and "4" carries 50.
		avatar.baseEntityCall.CS_reqDailySignIn ();
		if (s == "2") {
			ushort fishId = (ushort)i;
			avatar.baseEntityCall.CS_UnlockPet (fishId);
			Helper.ShowRewardFishWin(fishId);
			Debug.LogError ("unlock id == " + fishId);
		}
		else if (s == "4") {
			
			avatar.baseEntityCall.CS_reqUpdateDimond(50);
			Helper.ShowRewardDimondWin(50);
		}

	}

	void OnShowDailyItem(GameObject item,int wrapIndex,int realIndex)
	{
		ButtonListener btn = item.transform.Find ("getbtn").GetComponent<ButtonListener> ();
		Image icon = item.transform.Find ("icon").GetComponent<Image> ();
		GameObject coin = item.transform.Find ("Coin").gameObject;
		GameObject dimond = item.transform.Find ("Dimond").gameObject;
		item.transform.Find ("Text").GetComponent<Text> ().text = "第" + chinese [wrapIndex] + "天";

		// The reward list is indexed by cell index, so the loaded table needs at least 30 rows.
		LuaTable t = dailyRewardList [wrapIndex];
		string rewardType = (string)t ["rewardtype"];
		string fishId = (string)t ["fishId"];
		string amount = (string)t ["amount"];

		//1分红or2限定 物品
		if (rewardType == "1" || rewardType == "2") {
			icon.gameObject.SetActive (true);
			coin.SetActive (false);
			dimond.SetActive (false);
			Sprite spr = Resources.Load<Sprite>("FishIcon/"+fishId);
			icon.sprite = spr;
		}
		//3金币
		else if (rewardType == "3") {
			icon.gameObject.SetActive (false);
			coin.SetActive (true);
			coin.transform.Find ("Text").GetComponent<Text> ().text = amount;
			dimond.SetActive (false);
		}
		//4钻石
		else if (rewardType == "4") {
			icon.gameObject.SetActive (false);
			coin.SetActive (false);
			dimond.SetActive (true);
			dimond.transform.Find ("Text").GetComponent<Text> ().text = amount;
		}
			
		// Example: with totalCheckIn 3 and todayCheckIn 0, only cell 3 (the fourth day) shows the
		// button; once todayCheckIn is non-zero every button is hidden.
		if (ctrl.todayCheckIn == 0) {
			//小于当前值的签到按键隐藏
			if (wrapIndex < ctrl.totalCheckIn) {
				btn.gameObject.SetActive (false);
			} else if (wrapIndex == ctrl.totalCheckIn) {
				btn.gameObject.SetActive (true);

				if (rewardType == "2") {
					btn.BindClick (OnClickCell, int.Parse (fishId), "2");
				} else if (rewardType == "4") {
					btn.BindClick (OnClickCell, 50, "4");
				} else {
					btn.BindClick (OnClickCell, 0, "");
				}
			} else if (wrapIndex > ctrl.totalCheckIn) {
				btn.gameObject.SetActive (false);
			}
		} else {
			btn.gameObject.SetActive (false);
		}
	}
		
	void AutoBind ()
	{
		closeBtn = root.Find ("Container/panelbg/closebtn").GetComponent<ButtonListener> ();
		closeBtn.BindClick (CloseWin);

		ReadData ();
		dailyGridMgr = root.Find ("Container/panelbg/Scroll/Content").GetComponent<GridCellMgr> ();
		dailyGridMgr.Init (30, OnShowDailyItem);
	}

	public void ReadData()
	{
		dailyRewardList.Clear ();
		for (int i = 1; i <= 30; i++) {
			// Any month count above zero switches to the second table.
			if (ctrl.totalMonthCheckIn <= 0) {
				dailyRewardList = Utils.Singleton<SluaConfigMgr>.Instance().GetTableConfigTotalRow("DailyCheckInConfig");
			} else {
				dailyRewardList = Utils.Singleton<SluaConfigMgr>.Instance().GetTableConfigTotalRow("SecondDailyCheckInConfig");
			}
		}
		// Rows are sorted by key parsed as an integer, so "10" follows "9" instead of "1" as a
		// string sort would put it; every key must parse as an int.
		dailyRewardList = dailyRewardList.OrderBy (m => int.Parse((string)m ["key"])).ToList();
	}

	public void UpdateDailyGrid()
	{
		// Rebuilds all 30 cells so button visibility follows the controller's updated
		// todayCheckIn.
		dailyGridMgr.Init (30, OnShowDailyItem);
	}

	void InstallEvent ()
	{

	}

	void UnInstallEvent ()
	{

	}

	private void InitSetting ()
	{
		controller = UIManager.GetWinController ("DailyCheckInWin");
		ctrl = (DailyCheckInWinController)controller;
		// ReadData in AutoBind reads ctrl, so this must run first.
		ctrl.win = this;
		root = controller.winObject.transform;
		avatar = (Avatar)KBEngine.KBEngineApp.app.player ();

	}

	public override void Start ()
	{
		InitSetting ();
		AutoBind ();
		InstallEvent ();
	}

	public override void OnDestroy ()
	{
		UnInstallEvent ();
	}

	public override void OnEnable ()
	{
	}

	public override void OnDisable ()
	{
	}
}
