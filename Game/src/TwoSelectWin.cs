/*
 * A confirm/cancel dialog whose text, callbacks and callback arguments were stored by
 * TwoSelectWinController.OpenWin before the window was created. Each button destroys the window
 * and then calls the matching callback with its argument.
 */
using UI.Controller;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TwoSelectWin : WinMonoBase
{
	private string wName = "TwoSelectWin";

	//ui元素对应字段
	private ControllerBase controller;
	private TwoSelectWinController ctrl;
    //根节点下Transform
	private Transform root;
    private Button closeBtn;
    private ButtonListener mask;
    private Avatar avatar;

    public TwoSelectWin(string sname)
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
    /// Shared by the close button and the cancel button, so both run the cancel callback with
    /// param2; a null callback just closes.
    /// </summary>
    private void OnClickCloseBtn(GameObject go, int i, string s)
    {
        UIManager.DestroyWin(wName);
        if (ctrl.onCancel != null)
        {
            ctrl.onCancel(ctrl.param2);
        }
    }

    private void OnClickConfirmBtn(GameObject go, int i, string s)
    {
        // The window is destroyed before the callback runs, and the callback still gets its
        // argument through this object's ctrl reference.
        UIManager.DestroyWin(wName);
        if (ctrl.onConfirm != null)
        {
            ctrl.onConfirm(ctrl.param);
        }
    }
    #endregion//按钮事件
    #region private Funs
    /// <summary>
    /// 绑定组件
    /// </summary>
    private void AutoBind()
    {
        root.Find("Container/panelbg/closebtn").GetComponent<ButtonListener>().BindClick(OnClickCloseBtn);
        root.Find("Container/panelbg/cancel").GetComponent<ButtonListener>().BindClick(OnClickCloseBtn);
        root.Find("Container/panelbg/getbtn").GetComponent<ButtonListener>().BindClick(OnClickConfirmBtn);
        // The body text is set once at Start from ctrl.content.
        root.Find("Container/panelbg/Content").GetComponent<Text>().text = ctrl.content;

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
		ctrl = (TwoSelectWinController)controller;
		//获取窗口的根节点Transform
		root = controller.winObject.transform;
        // as gives null instead of throwing when the player is not an Avatar, so InitSetting
        // completes either way.
        avatar = KBEngine.KBEngineApp.app.player() as Avatar;
	}

	/// <summary>
	/// 初始化设定
	/// </summary>
	public override void Start()
	{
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
