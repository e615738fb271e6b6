/*
 * Lists the player's fish and pets in two tabbed grids and lets the player release one. Each cell
 * is drawn straight from World.instance's entity pools. isFish records the active tab and decides
 * which pool a release button acts on. After a release, the matching grid is rebuilt with the
 * pool's new count. Each cell shows the icon, a category name from the ShopFishConfig detail type,
 * the living time, and the seconds still needed for the next level.
 */
using UnityEngine;
using UI.Controller;
using UnityEngine.UI;
using System;
using System.Linq;
using DG;
using DG.Tweening;
using SLua;

public class FishMgrWin : WinMonoBase
{
	private UI.Controller.ControllerBase controller;

	private FishMgrWinController ctrl;


	private Transform root;
	private ButtonListener closeBtn;
	private ButtonListener mask;
	private Avatar avatar;

	private GridCellMgr fishGrid;
	private GridCellMgr petGrid;

	private GameObject FishScroll;
	private GameObject PetScroll;

	private ButtonListener fishBtn;
	private ButtonListener petBtn;

	private GameObject fishLight;
	private GameObject fishDark;
	private GameObject petLight;
	private GameObject petDark;

	private string wName = "FishMgrWin";

	/// <summary>
	/// True while the fish tab is shown; OnClickReleaseFishBtn uses it to choose the fish or pet
	/// pool for the uuid it receives.
	/// </summary>
	private bool isFish = true;

	public FishMgrWin(string sname) : base (sname)
	{
	}

	void CloseWin (GameObject go, int i, string s)
	{
		UIManager.DestroyWin (wName, false);
	}


	/// <summary>
	/// Maps detail types "1" to "9" to category labels; any other value, null included, falls back
	/// to the label for "1".
	/// </summary>
	public string GetFishType(string id)
	{
		//金币鱼1
		if (id == "1") {
			return "金币鱼";
		}
		//肉食鱼2
		else if (id == "2") {
			return "肉食鱼";
		}
		//加倍鱼3
		else if (id == "3") {
			return "加倍鱼";
		}
		//饲料鱼4
		else if (id == "4") {
			return "饲料鱼";
		}
		//守卫鱼5
		else if (id == "5") {
			return "守卫鱼";
		}
		//产子鱼6
		else if (id == "6") {
			return "产子鱼";
		}
		//投喂鱼7
		else if (id == "7") {
			return "投喂鱼";
		}
		//产币鱼8
		else if (id == "8") {
			return "产币鱼";
		}
		//搬运鱼9
		else if (id == "9") {
			return "搬运鱼";
		}
		return "金币鱼";
	}

  		void OnClickReleaseFishBtn(GameObject go, int i, string s)
  		{
  			//放生鱼
			if (isFish) {
				// The uuid arrives as the int click argument and is cast back to uint; the grid is
				// then rebuilt from the pool count so no cell points past the shrunken list.
				World.instance.GetFishByUuid ((uint)i).BeRemove ();
				fishGrid.Init (World.instance.fishEntityPool.Count, OnShowFishItem);
			} else {//放生pet
				World.instance.GetPetByUuid ((uint)i).BeRemove ();
				petGrid.Init (World.instance.petEntityPool.Count, OnShowPetItem);
			}
		}
		
		void OnShowFishItem(GameObject go, int i, int realidx)
		{
		// Cell index i indexes the pool directly, so the grid count must equal the pool's current
		// count, which every Init call here passes.
		FishBaseEntity fish = World.instance.fishEntityPool[i];
			// The detail type is looked up by the fish's Id and turned into a label by
			// GetFishType.
			string fishdetailtype = (string)Utils.Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("ShopFishConfig", fish.Id.ToString(), "fishdetailtype");
  			Image icon = go.transform.Find("headbg/icon").GetComponent<Image>();
			Sprite spr = Resources.Load<Sprite>("FishIcon/"+fish.Id);
  			icon.sprite = spr;

			//类型
			go.transform.Find("typetxt").GetComponent<Text>().text = "类型:"+GetFishType(fishdetailtype);
  			//livetime
  			go.transform.Find("livetime").GetComponent<Text>().text = "养育时长:"+fish.livingTime.Num.ToString()+"秒";
  			//产量
  			go.transform.Find("produce").GetComponent<Text>().text = "下级所需时长:"+fish.GetNextLevelTimeNeed().ToString()+"秒";
  			ButtonListener delateFishBtn =  go.transform.Find("btn").GetComponent<ButtonListener>();
  			// The uuid is stored as int in the binding; OnClickReleaseFishBtn casts it back.
  			delateFishBtn.BindClick(OnClickReleaseFishBtn,(int)fish.uuid);
		}

		void OnShowPetItem(GameObject go, int i, int realidx)
		{
			// Pets use the same ShopFishConfig lookup and cell layout as fish.
			PetBaseEntity fish = World.instance.petEntityPool[i];
			string fishdetailtype = (string)Utils.Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("ShopFishConfig", fish.Id.ToString(), "fishdetailtype");
			Image icon = go.transform.Find("headbg/icon").GetComponent<Image>();
			Sprite spr = Resources.Load<Sprite>("FishIcon/"+fish.Id);
			icon.sprite = spr;

			//类型
			go.transform.Find("typetxt").GetComponent<Text>().text = "类型:"+GetFishType(fishdetailtype);
			//livetime
			go.transform.Find("livetime").GetComponent<Text>().text = "养育时长:"+fish.livingTime.Num.ToString()+"秒";
			//产量
			go.transform.Find("produce").GetComponent<Text>().text = "下级所需时长:"+fish.GetNextLevelTimeNeed().ToString()+"秒";
			ButtonListener delateFishBtn =  go.transform.Find("btn").GetComponent<ButtonListener>();
			delateFishBtn.BindClick(OnClickReleaseFishBtn,(int)fish.uuid);
  		}

	void AutoBind ()
	{
		closeBtn = root.Find ("Container/bg/bg1/closebtn").GetComponent<ButtonListener> ();
		closeBtn.BindClick (CloseWin);

		FishScroll = root.Find ("Container/bg/FishScroll").gameObject;
		PetScroll = root.Find ("Container/bg/PetScroll").gameObject;

		fishGrid = root.Find ("Container/bg/FishScroll/Content").GetComponent<GridCellMgr> ();
		petGrid = root.Find ("Container/bg/PetScroll/Content").GetComponent<GridCellMgr> ();

		// Both grids are filled at start, but only the fish tab stays visible, matching isFish
		// starting as true.
		fishGrid.Init (World.instance.fishEntityPool.Count, OnShowFishItem);
		petGrid.Init (World.instance.petEntityPool.Count, OnShowPetItem);

		PetScroll.SetActive (false);

		fishLight = root.Find ("Container/bg/bg1/fishbtn/light").gameObject;
		fishDark = root.Find ("Container/bg/bg1/fishbtn/dark").gameObject;
		petLight = root.Find ("Container/bg/bg1/petbtn/light").gameObject;
		petDark = root.Find ("Container/bg/bg1/petbtn/dark").gameObject;

		fishBtn = root.Find ("Container/bg/bg1/fishbtn").GetComponent<ButtonListener> ();
		petBtn = root.Find ("Container/bg/bg1/petbtn").GetComponent<ButtonListener> ();

		fishBtn.BindClick (OnClickFishBtn);
		petBtn.BindClick (OnClickPetBtn);

	}

	/// <summary>
	/// Switching tabs swaps the light and dark tab art, shows one scroll view, rebuilds its grid
	/// from the current pool and updates isFish for later releases.
	/// </summary>
	void OnClickFishBtn(GameObject go, int i, string s)
	{
		fishLight.gameObject.SetActive (true);
		fishDark.gameObject.SetActive (false);
		petLight.gameObject.SetActive (false);
		petDark.gameObject.SetActive (true);
		FishScroll.gameObject.SetActive (true);
		PetScroll.gameObject.SetActive (false);
		fishGrid.Init (World.instance.fishEntityPool.Count, OnShowFishItem);
		isFish = true;
	}

	void OnClickPetBtn(GameObject go, int i, string s)
	{
		fishLight.gameObject.SetActive (false);
		fishDark.gameObject.SetActive (true);
		petLight.gameObject.SetActive (true);
		petDark.gameObject.SetActive (false);
		FishScroll.gameObject.SetActive (false);
		PetScroll.gameObject.SetActive (true);
		petGrid.Init (World.instance.petEntityPool.Count, OnShowPetItem);
		isFish = false;
	}

	void InstallEvent ()
	{

	}

	void UnInstallEvent ()
	{

	}

	private void InitSetting ()
	{
		controller = UIManager.GetWinController ("FishMgrWin");
		ctrl = (FishMgrWinController)controller;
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
