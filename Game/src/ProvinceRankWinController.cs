/*
 * Plain controller for the region ranking window; it adds nothing to WinController.
 */
using UnityEngine;
using UI.Controller;
public class ProvinceRankWinController : WinController
{
    public ProvinceRankWinController(string uiName) : base(uiName)
    {


    }
}
