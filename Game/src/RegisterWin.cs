/*
 * A name-and-province form that asks the server to create the player's avatar. AutoBind fills the
 * province dropdown from the ProvinceConfig table and attaches the submit handler, which checks
 * the name and then calls CS_reqCreateAvatar on the account entity.
 */
using System.Collections.Generic;
using System.Linq;
using UI.Controller;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RegisterWin : WinMonoBase
{
	private string wName = "RegisterWin";

	//ui元素对应字段
	private ControllerBase controller;
	private RegisterWinController ctrl;
    //根节点下Transform
	private Transform root;
    private Button closeBtn;
    private ButtonListener mask;


    public InputField inputName;
    public Dropdown inputProvince;
    public Button btn;

    public RegisterWin(string sname)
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
        inputName = root.Find("Container/name").GetComponent<InputField>();
        inputProvince = root.Find("Container/Dropdown").GetComponent<Dropdown>();


        // Rows come from the Lua config. Each needs a string key that parses as an integer and a
        // string name, or the sort or the cast below throws.
        List<SLua.LuaTable> configlist = Utils.Singleton<SluaConfigMgr>.Instance().GetTableConfigTotalRow("ProvinceConfig");
        // Sorted by numeric key, so key 10 follows 9 rather than 1.
        configlist = configlist.OrderBy(colomn => int.Parse((string)colomn["key"])).ToList();
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        //option的文本赋值
        for (var i = 0; i < configlist.Count; i++)
        {
            Dropdown.OptionData op = new Dropdown.OptionData();
            op.text = (string)configlist[i]["name"];
            options.Add(op);
        }
        inputProvince.options = options;

        btn = root.Find("Container/btn").GetComponent<Button>();
        btn.onClick.AddListener(delegate {
            // More than 10 characters shows a message box (name too long, please re-enter) and
            // sends nothing; an empty name also sends nothing, but with no message.
            if (inputName.text.Length > 10)
            {
                Helper.ShowMessageBox("", "名字过长，请重新输入.");
                return;
            }
            if(inputName.text != "")
            {
                Account account = (Account)KBEngine.KBEngineApp.app.player();

                if (account != null)
                {
                    // The province sent is the dropdown position plus one, so the first sorted row
                    // sends 1. It is the position, not the row's key value.
                    uint i = (uint)inputProvince.value + 1;
                    Debug.LogError("province == " + i);
                    account.baseEntityCall.CS_reqCreateAvatar(inputName.text, i);
                }
            }
          
        });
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
		ctrl = (RegisterWinController)controller;
		//获取窗口的根节点Transform
		root = controller.winObject.transform;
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
