/*
 * Controller for the fish management window, adding nothing to its base class.
 */
using UnityEngine;
using System.Collections.Concurrent;

public class FishMgrWinController : WinController
{
	public FishMgrWinController (string uiName) : base (uiName)
	{
	}
}
