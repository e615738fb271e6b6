/*
 * Plain controller for the player info window; it adds nothing to WinController.
 */
using UnityEngine;
using UI.Controller;
public class PlayerInfoWinController : WinController
{
    public PlayerInfoWinController(string uiName) : base(uiName)
    {
    }
}
