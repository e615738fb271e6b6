/*
 * Lets the player change their name and pick a province for a diamond fee. AutoBind fills the
 * province dropdown from the ProvinceConfig table, sorted by numeric key, and wires the confirm
 * button. The button checks the name and the balance locally, then sends the new name, the
 * province and a 50-diamond deduction to the server. Tapping the mask closes the window.
 */
using KBEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChangeNameWin : WinMonoBase
{
    private UI.Controller.ControllerBase controller;
    private ChangeNameWinController ctrl;
    private Transform root;
    private Button closeBtn;
    private ButtonListener mask;
    private string wName = WName.ChangeNameWin;

    public InputField inputName;
    public Dropdown inputProvince;
    public Button btn;
    public ChangeNameWin(string sname) : base(sname)
    {
    }
    private void CloseWin(GameObject go, int i, string s)
    {
        UI.Controller.UIManager.DestroyWin(this.wName, false);
    }
    private void AutoBind()
    {
        this.mask = this.root.Find("mask").GetComponent<ButtonListener>();
        this.mask.BindClick(this.CloseWin);
        inputName = root.Find("Container/name").GetComponent<InputField>();
        inputProvince = root.Find("Container/Dropdown").GetComponent<Dropdown>();
        List<SLua.LuaTable> provinceConfigList = Utils.Singleton<SluaConfigMgr>.Instance().GetTableConfigTotalRow("ProvinceConfig");
        // Keys are parsed as integers, so "10" sorts after "9" rather than after "1"; a key that
        // is not a number makes int.Parse throw.
        provinceConfigList = provinceConfigList.OrderBy(colomn => int.Parse((string)colomn["key"])).ToList();

        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        for (int i = 0; i < provinceConfigList.Count; i++)
        {
            Dropdown.OptionData option = new Dropdown.OptionData();
            option.text = (string)provinceConfigList[i]["name"];
            options.Add(option);
        }
        inputProvince.options = options;
        btn = root.Find("Container/btn").GetComponent<Button>();

        btn.onClick.AddListener(() =>    //change name
            {
                Avatar avatar = (Avatar)KBEngineApp.app.player();
                // Names over 10 characters and balances under 50 diamonds are rejected with a
                // message before anything is sent.
                if (inputName.text.Length > 10)
                {
                    Helper.ShowMessageBox("", "名字过长，请重新输入.", null, null, null, null);
                    return;
                }
                if (avatar.myDimond.Num < 50)
                {
                    Helper.ShowMessageBox("", "钻石不足50.", null, null, null, null);
                    return;
                }
                // An empty name sends nothing and shows no message.
                if (inputName.text != "" && avatar != null)
                {
                    // The sent province is the option's position plus one, so the first option
                    // becomes 1; this equals the config key only when the sorted keys run 1, 2, 3
                    // and so on.
                    byte province = (byte)(inputProvince.value + 1);
                    avatar.baseEntityCall.CS_reqUpdateBasicInfo(inputName.text, province);
                    // The local balance is not changed here; Avatar.SC_reqUpdateDimond sets it
                    // from the value the server sends.
                    avatar.baseEntityCall.CS_reqUpdateDimond(-50);
                }
            }
          );
    }
    private void InstallEvent()
    {

    }

    private void UnInstallEvent()
    {
    }

    private void InitSetting()
    {
        this.controller = UI.Controller.UIManager.GetWinController(WName.ChangeNameWin);
        this.ctrl = (ChangeNameWinController)this.controller;
        this.root = this.controller.winObject.transform;
    }
    public override void Start()
    {
        this.InitSetting();
        this.AutoBind();
        this.InstallEvent();
    }
    public override void OnDestroy()
    {
        this.UnInstallEvent();
    }
    public override void OnEnable()
    {

    }
    public override void OnDisable()
    {

    }
}
