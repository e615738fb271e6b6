/*
 * Collects a target UID plus coin and diamond amounts and sends them as one donation request
 * through the player's entity call. The inputs are checked in order. The UID must parse as uint.
 * Each amount must be non-empty, parse as ulong, not exceed the player's balance, and stay below
 * uint.MaxValue. The first failure shows a message box and stops the request. Clicking the mask
 * closes the window.
 */
using UnityEngine;
using UI.Controller;
using UnityEngine.UI;
using DG;
using DG.Tweening;
using SLua;

public class DonateWin : WinMonoBase
{
	private UI.Controller.ControllerBase controller;

	private DonateWinController ctrl;


	private Transform root;
	private ButtonListener closeBtn;
	private ButtonListener mask;
	private Avatar avatar;

	private string wName = "DonateWin";

	private InputField dbidInput;
	private InputField coinInput;
	private InputField dimondInput;
	private ButtonListener confirmBtn;

	public DonateWin (string sname) : base (sname)
	{
	}

	void CloseWin (GameObject go, int i, string s)
	{
		UIManager.DestroyWin (wName, false);
	}

	void OnClickConfirmBtn(GameObject go, int i, string s) {
		if (!uint.TryParse (dbidInput.text, out _)) {
			Helper.ShowMessageBox ("", "未填写正确UID");
			return;
		}
		if (coinInput.text == "") {
			Helper.ShowMessageBox ("", "未填写金币数量");
			return;
		}
		if (!ulong.TryParse (coinInput.text, out _)) {
			Helper.ShowMessageBox ("", "金币数量填写不正确");
			return;
		}
		if (ulong.Parse (coinInput.text) > avatar.myCoin.Num) {
			Helper.ShowMessageBox ("", "金币数量不足");
			return;
		}

		// The amount is later parsed as uint, so 4294967295 or more is rejected here even when the
		// balance covers it.
		if (ulong.Parse (coinInput.text) >= uint.MaxValue) {
			Helper.ShowMessageBox ("", "金币数量过大");
			return;
		}
		if (dimondInput.text == "") {
			Helper.ShowMessageBox ("", "未填写钻石数量");
			return;
		}
		if (!ulong.TryParse (dimondInput.text, out _)) {
			Helper.ShowMessageBox ("", "钻石数量填写不正确");
			return;
		}
		if (ulong.Parse (dimondInput.text) > avatar.myDimond.Num) {
			Helper.ShowMessageBox ("", "钻石数量不足");
			return;
		}
		if (ulong.Parse (dimondInput.text) >= uint.MaxValue) {
			Helper.ShowMessageBox ("", "钻石数量过大");
			return;
		}
		// All three strings passed the checks above, so each fits in uint.
		uint dbidH = uint.Parse (dbidInput.text);
		uint coinH = uint.Parse (coinInput.text);
		uint dimondH = uint.Parse (dimondInput.text);
		avatar.baseEntityCall.CS_DonateMoney (dbidH, coinH, dimondH);
	}


	void AutoBind()
	{
		mask = root.Find ("mask").GetComponent<ButtonListener> ();
		mask.BindClick (CloseWin);

		dbidInput = root.Find ("Container/dbid").GetComponent<InputField> ();
		coinInput = root.Find ("Container/coin").GetComponent<InputField> ();
		dimondInput = root.Find ("Container/dimond").GetComponent<InputField> ();
		confirmBtn = root.Find ("Container/btn").GetComponent<ButtonListener> ();
		confirmBtn.BindClick (OnClickConfirmBtn);
	}

	void InstallEvent ()
	{

	}

	void UnInstallEvent ()
	{

	}

	private void InitSetting ()
	{
		controller = UIManager.GetWinController ("DonateWin");
		ctrl = (DonateWinController)controller;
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
