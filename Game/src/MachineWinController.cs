/*
 * Window controller for MachineWin that only passes the UI name to its base class.
 */
using UI.Controller;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class MachineWinController : WinController
{
    public MachineWinController(string uiName) : base(uiName)
    {
    }
}
