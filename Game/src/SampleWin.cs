/*
 * A bare window skeleton: Start resolves the controller, the root transform and the player avatar,
 * and AutoBind binds nothing, so only the lifecycle wiring is present.
 */
using UI.Controller;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SampleWin : WinMonoBase
{
	private string wName = "SampleWin";

	//ui元素对应字段
	private ControllerBase controller;
	private SampleWinController ctrl;
    //根节点下Transform
	private Transform root;
    private Button closeBtn;
    private ButtonListener mask;
    private Avatar avatar;

    public SampleWin(string sname)
		: base(sname)
	{

	}

	#region 按钮事件
    
	//关闭
    private void CloseWin(GameObject go,int i,string s)
    {
        // Destroys the window by wName, so that name must match its registration.
        UIManager.DestroyWin(wName);
    }
    #endregion//按钮事件
    #region private Funs
    /// <summary>
    /// 绑定组件
    /// </summary>
    private void AutoBind()
    {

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
		// These casts throw if the registered controller, or the player entity below, is of
		// another type.
		ctrl = (SampleWinController)controller; 
		//获取窗口的根节点Transform
		root = controller.winObject.transform;
        avatar = (Avatar)KBEngine.KBEngineApp.app.player();
	}

	/// <summary>
	/// 初始化设定
	/// </summary>
	public override void Start()
	{
		// InitSetting must run before AutoBind, because anything bound there would need root and
		// ctrl.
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
