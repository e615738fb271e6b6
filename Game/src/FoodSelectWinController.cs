/*
 * Holds the FoodSelectWin that sets itself here in its InitSetting. SC_UnlockFoodUpdate ignores
 * its argument and redraws that window's grid only while the window and its object exist.
 */
using KBEngine;
using UI.Controller;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Utils;

public class FoodSelectWinController : WinController
{
    public FoodSelectWin win;
    public FoodSelectWinController(string uiName) : base(uiName)
    {
    }
    public void SC_UnlockFoodUpdate(string arg1)
    {
        if (win != null && winObject != null)
            win.UpdateGrid();
    }
}
