/*
 * Receives the server's rank reply and forwards it to RankWin.ShowRankData if a window has
 * registered itself in win; otherwise the reply is dropped.
 */
using KBEngine;
using UI.Controller;

public class RankWinController : WinController {

    public RankWin win;
    /// <summary>
    /// 构造方法，做一些初始化的工作
    /// </summary>
    /// <param name="uiName"></param>
    public RankWinController(string uiName) : base(uiName)
    {



    }

    public void SC_sendRankList(RANKDATA_LIST arg1, ushort arg2, ushort arg3, byte arg4)
    {
        if(win != null)
        {
            win.ShowRankData(arg1, arg2,arg3, arg4);
        }

    }
}
