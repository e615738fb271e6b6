/*
 * Controller for the donation window, adding nothing to its base class.
 */
using UnityEngine;
using System.Collections.Concurrent;

public class DonateWinController : WinController
{
	public DonateWinController (string uiName) : base (uiName)
	{
	}
}
