using UnityEngine;
using UI.Controller;
public class PetShopWinController : WinController
{

    public PetShopWin win;
    public PetShopWinController(string uiName) : base(uiName)
    {


    }
    /// <summary>
    /// Called on the server's unlock reply; the call is skipped until the window has bound itself and
    /// after it is closed.
    /// </summary>
    public void SC_UnlockPetUpdate(string arg1)
    {
        if (win != null && winObject != null)
        {
            win.UpdateWin();
        }
    }
}
