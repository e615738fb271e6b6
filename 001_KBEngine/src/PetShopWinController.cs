using UnityEngine;
using UI.Controller;
public class PetShopWinController : WinController
{

    public PetShopWin win;
    public PetShopWinController(string uiName) : base(uiName)
    {


    }
    /// <summary>
    /// Called on the server's unlock reply; win is null until the window has bound itself, and then
    /// the call is skipped.
    /// </summary>
    public void SC_UnlockPetUpdate(string arg1)
    {
        if (win != null)
        {
            win.UpdateWin();
        }
    }
}
