/*
 * Window controller for the rename window; it adds nothing beyond passing its UI name to the base
 * class.
 */
using UnityEngine;
using UI.Controller;
public class ChangeNameWinController : WinController
{
    public ChangeNameWinController(string uiName) : base(uiName)
    {
    }
}
