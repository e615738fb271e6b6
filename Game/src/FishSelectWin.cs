/*
 * Lets the player pick one already unlocked fish or pet and announce the choice as a KBEngine
 * event. Start first resolves the controller, root transform and player Avatar. AutoBind then
 * splits the ShopFishConfig rows into fish and pet lists, fills one grid for each and wires the
 * tab, close and confirm buttons. A cell click stores the id in curSelectId and the kind in
 * curIsFish. The confirm button reads both to fire SelectFishOnPanel or SelectPetOnPanel.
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


public class FishSelectWin : WinMonoBase {

	/// <summary>
	/// controller is the handle UIManager returns; ctrl is the same object cast to the concrete
	/// type, so AutoBind can point its win field back at this window.
	/// </summary>
	ControllerBase controller;
	FishSelectWinController ctrl;

	Transform root;
	ButtonListener mask;
    Avatar avatar;
	/// <summary>
	/// Rows of ShopFishConfig with fishtype "1" (fish) and "2" (pet), sorted by numeric id; a grid
	/// cell's idx indexes straight into these.
	/// </summary>
	List<LuaTable> fishList;
	List<LuaTable> petList;

	ButtonListener buyBtn;
	ButtonListener closeBtn;

	GridCellMgr fishCellMgr;
	GridCellMgr petCellMgr;

	string wName = "FishSelectWin";

	/// <summary>
	/// Highlight objects collected as cells are shown, so a new selection can switch off every
	/// earlier highlight in the same grid.
	/// </summary>
	List<GameObject> lightBgList = new List<GameObject>();
	List<GameObject> petLightBgList = new List<GameObject>();

	/// <summary>
	/// Id of the chosen fish or pet; 0 means nothing is chosen yet, and the confirm button then
	/// does nothing.
	/// </summary>
	int curSelectId;

    public FishSelectWin(string sname) : base(sname){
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
	/// Fish tab: lights the fish button, dims the pet button and shows only the fish scroll view;
	/// OnClickPetBtn is the exact mirror.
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



	private void CloseWin(GameObject go, int i, string s)
	{
		UIManager.DestroyWin (wName, false);
	}




    /// <summary>
    /// Fills one fish cell from fishList[idx]: the price text, an icon loaded from Resources at
    /// FishIcon/&lt;id&gt;, and a click binding that carries the numeric id as its int argument. It
    /// also registers the cell's highlight in lightBgList.
    /// </summary>
    public void OnShowFishCell(GameObject go, int idx, int realidx)
    {
		LuaTable fish = fishList [idx];
		string id = (string)fish ["id"];
		int wId = int.Parse (id);
        string fishtype = (string)fish["fishtype"];
		string coin = (string)fish ["coin"];

		Text costText = go.transform.Find ("coin/Text").GetComponent<Text> ();
		costText.text = coin;

		GameObject lightBg = go.transform.Find ("lightbg").gameObject;
		lightBgList.Add (lightBg);

		GameObject mask = go.transform.Find ("mask").gameObject;
		GameObject locked = go.transform.Find ("lock").gameObject;

		Image buyIcon = go.transform.Find ("icon").GetComponent<Image> ();
		Sprite iconSprite =Resources.Load<Sprite>("FishIcon/"+id);
		buyIcon.sprite = iconSprite;

		ButtonListener btn = go.transform.Find ("btn").GetComponent<ButtonListener> ();
		btn.BindClick (OnClickSelectFish, wId);



		// Unlock is an exact token match on the comma-separated list: with "1,3,12", id "3" is
		// unlocked, "2" is not, and "1" doesn't match "12". Locked cells show the mask and lock
		// overlays.
		if (avatar.fishUnlockStr.Split (',').Contains (id)) {
			mask.gameObject.SetActive (false);
			locked.gameObject.SetActive (false);
		} else {
			mask.gameObject.SetActive (true);
			locked.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Reads curSelectId and curIsFish at click time rather than its own int argument, so the event
	/// carries the latest selection.
	/// </summary>
	public void OnClickFinalSelectFishBtn(GameObject go, int i, string s)
	{
		// Nothing is sent before a fish or pet is chosen.
		if (curSelectId == 0) {
			return;
		}
		if (curIsFish) {
			KBEngine.Event.fireOut ("SelectFishOnPanel", curSelectId);
		} else {
			KBEngine.Event.fireOut ("SelectPetOnPanel", curSelectId);
		}
	}

	/// <summary>
	/// Turns off every fish highlight registered so far, then lights the "lightbg" beside the
	/// clicked button (a child of its parent), so only one shows.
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
	/// True when curSelectId came from the fish grid, false when it came from the pet grid; the
	/// last click in either grid wins.
	/// </summary>
	bool curIsFish = true;
	/// <summary>
	/// Locked ids are rejected, so curSelectId only ever holds an unlocked entry; i is the id bound
	/// in OnShowFishCell.
	/// </summary>
	public void OnClickSelectFish(GameObject go, int i, string s)
	{
		if (!avatar.fishUnlockStr.Split (',').Contains (i.ToString ())) {
			return;
		}
		SelectBtn (go);
		curSelectId = i;
		curIsFish = true;
		Debug.LogError ("Fish id == " + i);
	}

	/// <summary>
	/// Pet counterpart: checked against petUnlockStr and highlighting only within the pet grid.
	/// </summary>
	public void OnClickSelectPet(GameObject go, int i, string s)
	{
		if (!avatar.petUnlockStr.Split (',').Contains (i.ToString ())) {
			return;
		}
		SelectPetBtn (go);
		curSelectId = i;
		curIsFish = false;
		Debug.LogError ("Fish id == " + i);
	}

    /// <summary>
    /// Same cell layout as OnShowFishCell, but over petList, petLightBgList and petUnlockStr.
    /// </summary>
    public void OnShowPetCell(GameObject go, int idx, int realidx)
    {
		LuaTable fish = petList [idx];
		string id = (string)fish ["id"];
		int wId = int.Parse (id);
		string fishtype = (string)fish["fishtype"];
		string coin = (string)fish ["coin"];

		Text costText = go.transform.Find ("coin/Text").GetComponent<Text> ();
		costText.text = coin;

		GameObject lightBg = go.transform.Find ("lightbg").gameObject;
		petLightBgList.Add (lightBg);

		GameObject mask = go.transform.Find ("mask").gameObject;
		GameObject locked = go.transform.Find ("lock").gameObject;

		Image buyIcon = go.transform.Find ("icon").GetComponent<Image> ();
		Sprite iconSprite =Resources.Load<Sprite>("FishIcon/"+id);
		buyIcon.sprite = iconSprite;

		ButtonListener btn = go.transform.Find ("btn").GetComponent<ButtonListener> ();
		btn.BindClick (OnClickSelectPet, wId);



		if (avatar.petUnlockStr.Split (',').Contains (id)) {
			mask.gameObject.SetActive (false);
			locked.gameObject.SetActive (false);
		} else {
			mask.gameObject.SetActive (true);
			locked.gameObject.SetActive (true);
		}
    }






	/// <summary>
	/// Needs InitSetting to have run, because it reads root and ctrl, and the cell callbacks read
	/// avatar.
	/// </summary>
	void AutoBind()
	{
		FishScroll = root.Find ("Container/panelbg/Scroll").gameObject;
		PetScroll = root.Find ("Container/panelbg/Scroll2").gameObject;
		fishLight = root.Find ("Container/panelbg/btnpanel/fishbtn/light").gameObject;
		fishDark = root.Find ("Container/panelbg/btnpanel/fishbtn/dark").gameObject;
		petLight = root.Find ("Container/panelbg/btnpanel/petbtn/light").gameObject;
		petDark = root.Find ("Container/panelbg/btnpanel/petbtn/dark").gameObject;
		fishBtn = root.Find ("Container/panelbg/btnpanel/fishbtn").GetComponent<ButtonListener> ();
		petBtn = root.Find ("Container/panelbg/btnpanel/petbtn").GetComponent<ButtonListener> ();
		fishBtn.BindClick (OnClickFishBtn);
		petBtn.BindClick (OnClickPetBtn);

		ctrl.win = this;

		fishCellMgr = root.Find ("Container/panelbg/Scroll/Content").GetComponent<GridCellMgr> ();
		petCellMgr = root.Find ("Container/panelbg/Scroll2/Content").GetComponent<GridCellMgr> ();

		List<LuaTable> allFishList = Singleton<SluaConfigMgr>.Instance().GetTableConfigTotalRow("ShopFishConfig");
		fishList = new List<LuaTable> ();
		petList = new List<LuaTable> ();

		// Rows whose fishtype is neither "1" nor "2" go into neither list.
		for (int i = 0; i < allFishList.Count; i++) {
			string fishType = (string)allFishList [i] ["fishtype"];
			if (fishType == "1") {
				fishList.Add (allFishList [i]);
			} else if (fishType == "2") {
				petList.Add (allFishList [i]);
			}
		}

		// Numeric sort, so ids "10" and "2" order as 2 then 10 rather than in string order; a
		// non-numeric id makes int.Parse throw.
		fishList = fishList.OrderBy (fish => {
			return int.Parse((string)fish["id"]);
		}).ToList();

		petList = petList.OrderBy (fish => {
			return int.Parse((string)fish["id"]);
		}).ToList();

		fishCellMgr.Init (fishList.Count, OnShowFishCell);
		petCellMgr.Init (petList.Count, OnShowPetCell);

		closeBtn = root.Find ("Container/panelbg/closebtn").GetComponent<ButtonListener> ();
		closeBtn.BindClick (CloseWin);

		// The int bound here is curSelectId's current value, 0; the handler reads the field
		// instead.
		root.Find ("Container/panelbg/btn").GetComponent<ButtonListener> ().BindClick (OnClickFinalSelectFishBtn,curSelectId);

		// The window opens on the fish tab by hiding the pet scroll.
		PetScroll.SetActive (false);

	}



	void InstallEvent()
	{
	}

    void UnInstallEvent()
    {
	}

	/// <summary>
	/// Must run before AutoBind, since it fills root, ctrl and avatar, which binding and cell
	/// filling depend on.
	/// </summary>
	void InitSetting()
	{
        controller = UIManager.GetWinController("FishSelectWin");
		ctrl = (FishSelectWinController)controller;
		root = controller.winObject.transform;
        avatar = (Avatar)KBEngine.KBEngineApp.app.player();
    }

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
