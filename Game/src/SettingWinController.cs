using UI.Controller;

/// <summary>
/// Controller for SettingWin. It has no state.
/// </summary>
public class SettingWinController : WinController {

    /// <summary>
    /// 构造方法，做一些初始化的工作
    /// </summary>
    /// <param name="uiName"></param>
    public SettingWinController(string uiName) : base(uiName)
    {



    }
}
