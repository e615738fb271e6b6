/*
 * A settings panel with three toggles, for background music, sound effects and bullet. Each
 * toggle's state is whether its check child is active. AutoBind sets the checks from PlayerPrefs
 * and binds the clicks, and a click flips the check and tells BgmMgr the new state.
 */
using UI.Controller;
using UnityEngine;

public class SettingWin : WinMonoBase
{
	private string wName = "SettingWin";

	//ui元素对应字段
	private ControllerBase controller;
	private SettingWinController ctrl;
    //根节点下Transform
	private Transform root;

    private ButtonListener closeBtn;
    private ButtonListener mask;
    private Avatar avatar;

    private ButtonListener bgMusicBtn;
    private ButtonListener soundsEffectBtn;
    private ButtonListener bulletBtn;

    public SettingWin(string sname)
		: base(sname)
	{

	}

	#region 按钮事件

	//关闭
    private void CloseWin(GameObject go,int i,string s)
    {
        UIManager.DestroyWin(wName);
    }
    private void OnClickBgMusic(GameObject go, int i, string s)
    {
        // The check mark itself is the state, and active means on. The new value is its opposite,
        // sent to BgmMgr before the mark flips so the two stay in step. go must have a child named
        // check.
        bool isOn = go.transform.Find("check").gameObject.activeSelf;

        Utils.Singleton<BgmMgr>.Instance().SetBgmOnOff(!isOn);
        go.transform.Find("check").gameObject.SetActive(!isOn);
    }
    /// <summary>
    /// Same toggle pattern as above, for sound effects.
    /// </summary>
    private void OnClickSoundsMusic(GameObject go, int i, string s)
    {
        bool isOn = go.transform.Find("check").gameObject.activeSelf;

        Utils.Singleton<BgmMgr>.Instance().SetSoundEffectOnOff(!isOn);
        go.transform.Find("check").gameObject.SetActive(!isOn);
    }
    /// <summary>
    /// Same toggle pattern, for the bullet setting.
    /// </summary>
    private void OnClickBulletMusic(GameObject go, int i, string s)
    {
        bool isOn = go.transform.Find("check").gameObject.activeSelf;

        Utils.Singleton<BgmMgr>.Instance().SetBulletOnOff(!isOn);
        go.transform.Find("check").gameObject.SetActive(!isOn);
    }
    #endregion//按钮事件
    #region private Funs
    /// <summary>
    /// 绑定组件
    /// </summary>
    private void AutoBind()
    {
        closeBtn = root.transform.Find("Container/closebtn").GetComponent<ButtonListener>();
        closeBtn.BindClick(CloseWin);
        // bg1, bg2 and bg3 are the clickable rows. Each needs a check child, which the handlers
        // read and the lines below set.
        bgMusicBtn = root.transform.Find("Container/bg1").GetComponent<ButtonListener>();
        bgMusicBtn.BindClick(OnClickBgMusic);

        soundsEffectBtn = root.transform.Find("Container/bg2").GetComponent<ButtonListener>();
        soundsEffectBtn.BindClick(OnClickSoundsMusic);

        bulletBtn = root.transform.Find("Container/bg3").GetComponent<ButtonListener>();
        bulletBtn.BindClick(OnClickBulletMusic);
        // A missing key defaults to 1, so a first launch shows all three on; any stored value
        // other than 1 shows off.
        int bgMusicOn = PlayerPrefs.GetInt("FishTank_BgMusicOn", 1);
        int soundsEffectOn = PlayerPrefs.GetInt("FishTank_SoundsMusicOn", 1);
        int bulletOn = PlayerPrefs.GetInt("FishTank_BulletOn", 1);

        bgMusicBtn.transform.Find("check").gameObject.SetActive(bgMusicOn == 1);
        soundsEffectBtn.transform.Find("check").gameObject.SetActive(soundsEffectOn == 1);
        bulletBtn.transform.Find("check").gameObject.SetActive(bulletOn == 1);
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
		ctrl = (SettingWinController)controller;
		//获取窗口的根节点Transform
		root = controller.winObject.transform;
	}

	/// <summary>
	/// 初始化设定
	/// </summary>
	public override void Start()
	{
		// InitSetting runs first so root is set before AutoBind.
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
