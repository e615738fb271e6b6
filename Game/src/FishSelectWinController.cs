/*
 * Controller whose win field FishSelectWin.AutoBind points at the open selection window.
 */
using UI.Controller;
using UnityEngine;

public class FishSelectWinController : WinController
{
    public FishSelectWin win;
    public FishSelectWinController(string uiName) : base(uiName){
	}
}
