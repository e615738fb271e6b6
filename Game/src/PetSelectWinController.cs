/*
 * Controller holding the pet picker window, which the window assigns in its AutoBind.
 */
using UnityEngine;
using UI.Controller;
public class PetSelectWinController : WinController
{

    public PetSelectWin win;

    public PetSelectWinController(string uiName) : base(uiName)
    {
    }
}
