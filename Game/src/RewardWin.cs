/*
 * Pops up one reward, choosing which of four displays to show from the values RewardWinController
 * stored before creating the window. Type 1 shows a fish icon, 2 a diamond count, 3 a food icon
 * and 4 a weapon icon, and the confirm button closes the window.
 */
using UI.Controller;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RewardWin : WinMonoBase
{
	private string wName = "RewardWin";

	//ui元素对应字段
	private ControllerBase controller;
	private RewardWinController ctrl;
    //根节点下Transform
	private Transform root;
    private Button closeBtn;
    private ButtonListener mask;
    private Avatar avatar;

    private Image icon;
    private GameObject diamond;
    private Image food;
    private Image weapon;

    private ButtonListener confirmbtn;

    public RewardWin(string sname)
		: base(sname)
	{

	}

	#region 按钮事件

	//关闭
    private void CloseWin(GameObject go,int i,string s)
    {
        UIManager.DestroyWin(wName);
    }
    #endregion//按钮事件
    #region private Funs
    /// <summary>
    /// 绑定组件
    /// </summary>
    private void AutoBind()
    {
        icon = root.Find("Container/icon").GetComponent<Image>();
        confirmbtn = root.Find("Container/btn").GetComponent<ButtonListener>();
        // Confirming only destroys the window; nothing else runs on the click.
        confirmbtn.BindClick(CloseWin);
        diamond = root.Find("Container/dimondicon").gameObject;
        food = root.Find("Container/food").GetComponent<Image>();
        weapon = root.Find("Container/weapon").GetComponent<Image>();
        // Read once at Start, so the controller fields must be set before UIManager.CreateWin. A
        // type outside 1 to 4 leaves all four displays as the prefab has them.
        if(ctrl.rewardType == 1)
        {
            diamond.gameObject.SetActive(false);
            icon.gameObject.SetActive(true);
            food.gameObject.SetActive(false);
            weapon.gameObject.SetActive(false);
            // Sprite paths join a folder with the id: fish 5 loads FishIcon/5, and weapon 2 loads
            // weapon/a2. A missing asset leaves a null sprite.
            Sprite s = Resources.Load<Sprite>("FishIcon/" + ctrl.fishId);
            icon.sprite = s;
        }
        else if (ctrl.rewardType == 2)
        {
            diamond.gameObject.SetActive(true);
            icon.gameObject.SetActive(false);
            food.gameObject.SetActive(false);
            weapon.gameObject.SetActive(false);
            // The count is shown with a leading x, so 50 shows x50.
            diamond.transform.Find("Text").GetComponent<Text>().text = "x"+ctrl.diamondNum;
        }
        else if (ctrl.rewardType == 3)
        {
            diamond.gameObject.SetActive(false);
            icon.gameObject.SetActive(false);
            food.gameObject.SetActive(true);
            weapon.gameObject.SetActive(false);
            Sprite s = Resources.Load<Sprite>("FoodIcon/" + ctrl.foodIdx);
            food.sprite = s;
        }
        else if (ctrl.rewardType == 4)
        {
            diamond.gameObject.SetActive(false);
            icon.gameObject.SetActive(false);
            food.gameObject.SetActive(false);
            weapon.gameObject.SetActive(true);
            Sprite s = Resources.Load<Sprite>("weapon/a" + ctrl.weaponIdx);
            weapon.sprite = s;
        }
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
		ctrl = (RewardWinController)controller;
		//获取窗口的根节点Transform
		root = controller.winObject.transform;
        avatar = (Avatar)KBEngine.KBEngineApp.app.player();
	}

	/// <summary>
	/// 初始化设定
	/// </summary>
	public override void Start()
	{
		// InitSetting runs first because AutoBind reads ctrl and root.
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
