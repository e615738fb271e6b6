/*
 * Stores the check-in counters sent by the server and opens or refreshes the check-in window from
 * them.
 */
using UnityEngine;
using System.Collections.Concurrent;

public class DailyCheckInWinController : WinController
{
	public DailyCheckInWin win;

	public int totalCheckIn;
	public int todayCheckIn;
	public int totalMonthCheckIn;
	public int totalCoinCheckIn;
	public int todayCoinCheckIn;
	public int totalYuanbaoCheckIn;
	public int todayYuanbaoCheckIn;

	public DailyCheckInWinController (string uiName) : base (uiName)
	{
	}

	public void SC_sendDailyCheckInInfo(byte arg1, byte arg2, byte arg3)
	{
		totalCheckIn = arg1;
		todayCheckIn = arg2;
		totalMonthCheckIn = arg3;
		// If today is already checked in, the total is lowered by one: a server total of 4 with
		// today 1 is stored as 3.
		if (todayCheckIn == 1) {
			totalCheckIn -= 1;
		}
		UI.Controller.UIManager.CreateWin("DailyCheckInWin", false);
	}

	public void SC_sendDailyUpdateStatus(byte arg1)
	{
		Debug.LogError ("todayCheckIn == " + todayCheckIn);
		todayCheckIn = arg1;
		// The grid is refreshed only while the window is open; otherwise the stored value is used
		// when the window next draws.
		if (win != null) {
			win.UpdateDailyGrid ();
		}
	}



}
