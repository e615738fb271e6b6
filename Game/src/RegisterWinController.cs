using UI.Controller;

/// <summary>
/// Controller for RegisterWin. It holds no state of its own.
/// </summary>
public class RegisterWinController : WinController {

    /// <summary>
    /// 构造方法，做一些初始化的工作
    /// </summary>
    /// <param name="uiName"></param>
    public RegisterWinController(string uiName) : base(uiName)
    {



    }
}
