using UI.Controller;

/// <summary>
/// Template controller paired with SampleWin. It has no state.
/// </summary>
public class SampleWinController : WinController {

    /// <summary>
    /// 构造方法，做一些初始化的工作
    /// </summary>
    /// <param name="uiName">ui名字.</param>
    public SampleWinController(string uiName) : base(uiName){   }
}
