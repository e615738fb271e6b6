/*
 * Holds the shop window; on an unlock update it redraws both grids while the window still exists.
 */
using UI.Controller;
using UnityEngine;

public class FishShopWinController : WinController
{
    public FishShopWin win;
    public FishShopWinController(string uiName) : base(uiName){
	}

	public void SC_UnlockFishUpdate(string arg1)
	{
		if (win != null && winObject != null) {
			win.UpdateWin ();
		}
	}
}
