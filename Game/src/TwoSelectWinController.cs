/*
 * Stores a dialog's texts, two callbacks and their arguments, then creates TwoSelectWin, which
 * reads them at Start.
 */
using UI.Controller;

public class TwoSelectWinController : WinController {

    public string content;
    public string title;
    public Helper.EventCallBack onConfirm;
    public object param;
    public Helper.EventCallBack onCancel;
    public object param2;
    /// <summary>
    /// 构造方法，做一些初始化的工作
    /// </summary>
    /// <param name="uiName"></param>
    public TwoSelectWinController(string uiName) : base(uiName)
    {
    }


    /// <summary>
    /// Arguments come in pairs: p goes to confirm and p2 to cancel, each passed back unchanged.
    /// Every call overwrites all six fields.
    /// </summary>
    public void OpenWin(string titles,string contents,object p, Helper.EventCallBack confirm,object p2, Helper.EventCallBack cancelAction)
    {
        onConfirm = confirm;
        content = contents;
        title = titles;
        param = p;
        onCancel = cancelAction;
        param2 = p2;
        UIManager.CreateWin("TwoSelectWin");
    }
}
