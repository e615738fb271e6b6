/*
 * Shop where the player buys fish and pets with diamonds. Start resolves the controller, root and
 * player Avatar. AutoBind then splits the ShopFishConfig rows by fishtype into two id-sorted
 * lists, fills a grid for each and wires the tab, buy and close buttons. Clicking a cell stores
 * its id in curBuyId and its kind in curIsFish. The buy button checks the prerequisite and
 * ownership, spends the diamonds locally and on the server, and asks the server to unlock the
 * item. UpdateWin redraws both grids so that owned markers refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KBEngine;
using SLua;
using UI.Controller;
using UnityEngine;
using UnityEngine.UI;
using Utils;


public class FishShopWin : WinMonoBase {
    
	/// <summary>
	/// ctrl is the cast controller; AutoBind sets ctrl.win, which lets the controller call
	/// UpdateWin later.
	/// </summary>
	ControllerBase controller;
	FishShopWinController ctrl;

	Transform root;
	ButtonListener closeBtn;
	ButtonListener mask;
    Avatar avatar;


	GridCellMgr fishCellMgr;
	GridCellMgr petCellMgr;

	Image icon;

	Text fishName;
	Text type;
	Text des;

	/// <summary>
	/// Rows with fishtype "1" and "2", sorted by numeric id; a grid cell's idx indexes these
	/// directly.
	/// </summary>
	List<LuaTable> fishList;
	List<LuaTable> petList;
	ButtonListener buyBtn;


	string wName = "FishShopWin";
	/// <summary>
	/// Id from the last select click in either grid; OnClickBuyBtn looks up the price and
	/// prerequisite by this id.
	/// </summary>
	int curBuyId;


	/// <summary>
	/// Highlights registered as cells are shown, so a new selection can clear the old ones.
	/// </summary>
	List<GameObject> lightBgList = new List<GameObject>();
	List<GameObject> petLightBgList = new List<GameObject>();

    
	public FishShopWin(string sname) : base(sname){
	}



	private void CloseWin(GameObject go, int i, string s)
	{
		UIManager.DestroyWin (wName, false);
	}

	/// <summary>
	/// Maps a fishdetailtype code to its display label; any code outside "1" to "9", null included,
	/// gets the same label as "1".
	/// </summary>
	public string GetFishType(string id)
	{
		if (id == "1") {
			return "金币鱼";
		}else if(id == "2"){
			return "肉食鱼";
		}else if(id == "3"){
			return "加倍鱼";
		}else if(id == "4"){
			return "饲料鱼";
		}else if(id == "5"){
			return "守卫鱼";
		}else if(id == "6"){
			return "产子鱼";
		}else if(id == "7"){
			return "投喂鱼";
		}else if(id == "8"){
			return "产币鱼";
		}else if(id == "9"){
			return "搬运鱼";
		}
		return "金币鱼";
	}

    /// <summary>
    /// Fills one fish cell from fishList[idx]. It sets the name, the type label, the description
    /// looked up in ShopFishConfig by id, the diamond price and the icon from Resources at
    /// FishIcon/&lt;id&gt;. Both select buttons carry the numeric id.
    /// </summary>
    public void OnShowFishCell(GameObject go, int idx, int realidx)
    {
        LuaTable fish = fishList[idx];
		string id = (string)fish ["id"];
		int wId = int.Parse (id);
        string fishtype = (string)fish["fishdetailtype"];

		string dimond = (string)fish ["dimond"];
      


        string nameStr = (string)fish["fishname"];
		string desStr = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("ShopFishConfig", id, "des");
        Text name = go.transform.Find("name").GetComponent<Text>();
		Text costType = go.transform.Find("type").GetComponent<Text>();
        Text desText = go.transform.Find("des").GetComponent<Text>();
        Text costText = go.transform.Find("cost").GetComponent<Text>();


		GameObject dimondIcon = go.transform.Find("dimondicon").gameObject;
		GameObject textIcon = go.transform.Find("cost").gameObject;

		costText.text = dimond;
        GameObject lightBg = go.transform.Find("lightbg").gameObject;
        lightBgList.Add(lightBg);
        GameObject mask = go.transform.Find("alreadybuy").gameObject;
        Image buyIcon = go.transform.Find("fishicon").GetComponent<Image>();

        Sprite iconSprite =Resources.Load<Sprite>("FishIcon/"+id);
        buyIcon.sprite = iconSprite;

		// A missing icon sprite is logged with its id.
		if (iconSprite == null) {
			Debug.LogError ("id == " + id);
		}


        name.text = nameStr;
		costType.text = "类型:" + GetFishType (fishtype);
        desText.text = desStr;

		ButtonListener btnSelect1 = go.transform.Find ("btnSelect1").GetComponent<ButtonListener> ();
		btnSelect1.BindClick (OnClickSelectFish, wId);

		ButtonListener btnSelect2 = go.transform.Find ("btnSelect2").GetComponent<ButtonListener> ();
		btnSelect2.BindClick (OnClickSelectFish, wId);


		ButtonListener iconBtn = go.transform.Find ("fishicon").GetComponent<ButtonListener> ();
		iconBtn.BindClick (OnClickFishIcon);



		// Owned fish show the bought marker and hide the price; others show the price. Ownership
		// is an exact token match in fishUnlockStr, so "3" matches "1,3" but not "13".
		if (avatar.fishUnlockStr.Split (',').Contains (id)) {
			mask.gameObject.SetActive (true);
			dimondIcon.gameObject.SetActive (false);
			textIcon.gameObject.SetActive (false);


		} else {
			mask.gameObject.SetActive (false);
			dimondIcon.gameObject.SetActive (true);
			textIcon.gameObject.SetActive (true);
		}
    }


	/// <summary>
	/// Clears every registered fish highlight, then lights the "lightbg" that shares the clicked
	/// button's parent.
	/// </summary>
	private void SelectBtn(GameObject go)
	{
		for (int i = 0; i < lightBgList.Count; i++) {
			lightBgList [i].gameObject.SetActive (false);
		}
		go.transform.parent.Find ("lightbg").gameObject.SetActive (true);
	}

	private void SelectPetBtn(GameObject go)
	{
		for (int i = 0; i < petLightBgList.Count; i++) {
			petLightBgList [i].gameObject.SetActive (false);
		}
		go.transform.parent.Find ("lightbg").gameObject.SetActive (true);
	}

	/// <summary>
	/// Set by the last select click; it decides which unlock list and which server call
	/// OnClickBuyBtn uses.
	/// </summary>
	bool curIsFish = true;
	/// <summary>
	/// Any fish, owned or not, can be selected; ownership is checked only at purchase.
	/// </summary>
	public void OnClickSelectFish(GameObject go, int i, string s)
	{
		SelectBtn (go);
		curBuyId = i;
		curIsFish = true;
		Debug.LogError ("Fish id == " + i);
	}

	public void OnClickSelectPet(GameObject go, int i, string s)
	{
		SelectPetBtn (go);
		curBuyId = i;
		curIsFish = false;
		Debug.LogError ("Fish id == " + i);
	}


	ButtonListener fishBtn;
	ButtonListener petBtn;

	GameObject fishLight;
	GameObject fishDark;
	GameObject petLight;
	GameObject petDark;

	GameObject FishScroll;
	GameObject PetScroll;
	/// <summary>
	/// Fish tab: fish button lit and fish scroll shown, while the pet side is dimmed and hidden;
	/// OnClickPetBtn mirrors this.
	/// </summary>
	private void OnClickFishBtn(GameObject go, int i, string s)
	{
		fishLight.gameObject.SetActive (true);
		fishDark.gameObject.SetActive (false);
		petLight.gameObject.SetActive (false);
		petDark.gameObject.SetActive (true);
		FishScroll.gameObject.SetActive (true);
		PetScroll.gameObject.SetActive (false);
	}


	private void OnClickPetBtn(GameObject go, int i, string s)
	{
		fishLight.gameObject.SetActive (false);
		fishDark.gameObject.SetActive (true);
		petLight.gameObject.SetActive (true);
		petDark.gameObject.SetActive (false);
		FishScroll.gameObject.SetActive (false);
		PetScroll.gameObject.SetActive (true);
	}

	public void OnClickFishIcon(GameObject go, int i, string s)
	{
	}

    /// <summary>
    /// Runs the purchase for curBuyId. Three checks come first, and each stops with a message box
    /// or the diamond prompt: a missing prerequisite, an item already owned, and too few diamonds.
    /// Only after all three pass are diamonds spent and the unlock requested.
    /// </summary>
    private void OnClickBuyBtn(GameObject go, int i, string s)
    {
        avatar = (Avatar)KBEngine.KBEngineApp.app.player();
		string dimond = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("ShopFishConfig", curBuyId.ToString(), "dimond");
		string require = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("ShopFishConfig", curBuyId.ToString(), "require");
		// require is used as a row id to find the prerequisite's display name.
		string requireName = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("ShopFishConfig", require, "fishname");

		//判断是不是鱼类
		if (curIsFish) {
			// An empty require means the fish has no prerequisite; otherwise that id must already
			// be in the fish unlock list.
			if (require != "") {
				//如果有前置解锁鱼
				if (!avatar.fishUnlockStr.Split (',').Contains (require)) {
					Helper.ShowMessageBox ("", "请先解锁" + requireName + ".");
					return;
				}
			}

			if (avatar.fishUnlockStr.Split (',').Contains (curBuyId.ToString ())) {
				Helper.ShowMessageBox ("", "已购买.");
				return;
			}

		} else {
			// The same prerequisite rule, checked against the pet unlock list.
			if (require != "") {
				//如果有前置解锁鱼
				if (!avatar.petUnlockStr.Split (',').Contains (require)) {
					Helper.ShowMessageBox ("", "请先解锁" + requireName + ".");
					return;
				}
			}

			if (avatar.petUnlockStr.Split (',').Contains (curBuyId.ToString ())) {
				Helper.ShowMessageBox ("", "已购买.");
				return;
			}

		}
		// Checking the balance before subtracting keeps the unsigned Num from wrapping. Example:
		// Num 100 and cost 30 leave Num at 70, send -30 to the server and fire the text event with
		// "70".
		int cost = int.Parse(dimond);
		if (avatar.myDimond.Num < cost) {
			Helper.ShowGetDimond ();
			return;
		}
		avatar.myDimond.Num -= (uint)cost;
		avatar.baseEntityCall.CS_reqUpdateDimond(-cost);
        KBEngine.Event.fireOut("UpdateDimondText", avatar.myDimond.Num.ToString());

		// The unlock request sends the id as a ushort; both kinds open the same reward window for
		// that id.
		if (curIsFish) {
			avatar.baseEntityCall.CS_UnlockFish((ushort)curBuyId);
			Helper.ShowRewardFishWin (curBuyId);
		} else {
			avatar.baseEntityCall.CS_UnlockPet((ushort)curBuyId);
			Helper.ShowRewardFishWin (curBuyId);
		}
	}

	/// <summary>
	/// Re-runs grid Init on the same lists, so every cell is redrawn with the current unlock state;
	/// the config is not read again.
	/// </summary>
	public void UpdateWin()
	{
		fishCellMgr.Init (fishList.Count, OnShowFishCell);
		petCellMgr.Init (petList.Count, OnShowPetCell);
	}

	/// <summary>
	/// Pet version of OnShowFishCell, using petList, petLightBgList, petUnlockStr and
	/// OnClickSelectPet.
	/// </summary>
	public void OnShowPetCell(GameObject go, int idx, int realidx)
	{
		LuaTable fish = petList[idx];
		string id = (string)fish ["id"];
		int wId = int.Parse (id);
		string fishtype = (string)fish["fishdetailtype"];

		string dimond = (string)fish ["dimond"];



		string nameStr = (string)fish["fishname"];
		string desStr = (string)Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("ShopFishConfig", id, "des");
		Text name = go.transform.Find("name").GetComponent<Text>();
		Text costType = go.transform.Find("type").GetComponent<Text>();
		Text desText = go.transform.Find("des").GetComponent<Text>();
		Text costText = go.transform.Find("cost").GetComponent<Text>();


		GameObject dimondIcon = go.transform.Find("dimondicon").gameObject;
		GameObject textIcon = go.transform.Find("cost").gameObject;

		costText.text = dimond;
		GameObject lightBg = go.transform.Find("lightbg").gameObject;
		// Pet highlights start off here, since AutoBind clears only the fish highlights.
		lightBg.gameObject.SetActive (false);
		petLightBgList.Add(lightBg);
		GameObject mask = go.transform.Find("alreadybuy").gameObject;
		Image buyIcon = go.transform.Find("fishicon").GetComponent<Image>();

		Sprite iconSprite =Resources.Load<Sprite>("FishIcon/"+id);
		buyIcon.sprite = iconSprite;


		name.text = nameStr;
		costType.text = "类型:" + GetFishType (fishtype);
		desText.text = desStr;

		ButtonListener btnSelect1 = go.transform.Find ("btnSelect1").GetComponent<ButtonListener> ();
		btnSelect1.BindClick (OnClickSelectPet, wId);

		ButtonListener btnSelect2 = go.transform.Find ("btnSelect2").GetComponent<ButtonListener> ();
		btnSelect2.BindClick (OnClickSelectPet, wId);


		ButtonListener iconBtn = go.transform.Find ("fishicon").GetComponent<ButtonListener> ();
		iconBtn.BindClick (OnClickFishIcon);



		if (avatar.petUnlockStr.Split (',').Contains (id)) {
			mask.gameObject.SetActive (true);
			dimondIcon.gameObject.SetActive (false);
			textIcon.gameObject.SetActive (false);


		} else {
			mask.gameObject.SetActive (false);
			dimondIcon.gameObject.SetActive (true);
			textIcon.gameObject.SetActive (true);
		}
	}






	/// <summary>
	/// Needs InitSetting first, for root, ctrl and avatar.
	/// </summary>
	void AutoBind()
	{
		FishScroll = root.Find ("Container/bg/Scroll").gameObject;
		PetScroll = root.Find ("Container/bg/Scroll2").gameObject;
		fishLight = root.Find ("Container/bg/bg/btnpanel/fishbtn/light").gameObject;
		fishDark = root.Find ("Container/bg/bg/btnpanel/fishbtn/dark").gameObject;
		petLight = root.Find ("Container/bg/bg/btnpanel/petbtn/light").gameObject;
		petDark = root.Find ("Container/bg/bg/btnpanel/petbtn/dark").gameObject;
		fishBtn = root.Find ("Container/bg/bg/btnpanel/fishbtn").GetComponent<ButtonListener> ();
		petBtn = root.Find ("Container/bg/bg/btnpanel/petbtn").GetComponent<ButtonListener> ();
		fishBtn.BindClick (OnClickFishBtn);
		petBtn.BindClick (OnClickPetBtn);

		ctrl.win = this;

		fishCellMgr = root.Find ("Container/bg/Scroll/Content").GetComponent<GridCellMgr> ();
		petCellMgr = root.Find ("Container/bg/Scroll2/Content").GetComponent<GridCellMgr> ();

		List<LuaTable> allFishList = Singleton<SluaConfigMgr>.Instance().GetTableConfigTotalRow("ShopFishConfig");
		fishList = new List<LuaTable> ();
		petList = new List<LuaTable> ();

		// A fishtype other than "1" or "2" puts the row in neither list.
		for (int i = 0; i < allFishList.Count; i++) {
			string fishType = (string)allFishList [i] ["fishtype"];
			if (fishType == "1") {
				fishList.Add (allFishList [i]);
			} else if (fishType == "2") {
				petList.Add (allFishList [i]);
			}
		}

		// Numeric sort: "2" comes before "10", which string order would reverse.
		fishList = fishList.OrderBy (fish => {
			return int.Parse((string)fish["id"]);
		}).ToList();

		petList = petList.OrderBy (fish => {
			return int.Parse((string)fish["id"]);
		}).ToList();

		fishCellMgr.Init (fishList.Count, OnShowFishCell);
		petCellMgr.Init (petList.Count, OnShowPetCell);

		buyBtn = root.Find ("Container/bg/btn1").GetComponent<ButtonListener> ();
		buyBtn.BindClick (OnClickBuyBtn);

		closeBtn = root.Find ("Container/bg/closebtn").GetComponent<ButtonListener> ();
		closeBtn.BindClick (CloseWin);

		// Clears the fish highlights registered so far, so no fish cell starts out selected.
		for (int i = 0; i < lightBgList.Count; i++) {
			lightBgList [i].gameObject.SetActive (false);
		}
		// The shop opens on the fish tab.
		PetScroll.gameObject.SetActive (false);

	}



	void InstallEvent()
	{
	}

	void UnInstallEvent()
	{
	}

	void InitSetting()
	{
		controller = UIManager.GetWinController ("FishShopWin");
		ctrl = (FishShopWinController)controller;
		root = controller.winObject.transform;
        avatar = (Avatar)KBEngine.KBEngineApp.app.player();

	}

	/// <summary>
	/// InitSetting must come before AutoBind, because binding reads root, ctrl and avatar.
	/// </summary>
	public override void Start()
	{
		InitSetting ();
		AutoBind();
		InstallEvent();


	}

	public override void OnDestroy()
	{
		UnInstallEvent ();

	}

	public override void OnEnable()
	{
	}

	public override void OnDisable()
	{
	}

}
