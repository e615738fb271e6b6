/*
 * Window controller that takes its UILevel from ControllerMapping.GetELevel by name, where an
 * unlisted name throws KeyNotFoundException, and its prefab path as UI/<name>/<name>. It forwards
 * create, destroy and depth changes to UIManager with its name and window object, and GoBack
 * destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;
using UI.Controller;

public class WinController : ControllerBase
{
    public WinController(string uiName)
    {
        sName = uiName;
        ELevel = ControllerMapping.GetELevel()[uiName];
        prefabsPath = "UI/" + uiName + "/" + uiName;
    }

    protected override void UICreateCallback()
    {
        UIManager.CallWinOnCreateFunc(sName, winObject);
    }

    protected override void UIDestroyCallback()
    {
        UIManager.CallWinOnDestroyFunc(sName, winObject);
    }

    public override void ChangeWindowDepth()
    {
        UIManager.CallChangeDepthLuaFunc(sName, winObject);
    }

    public void GoBack()
    {
        UIManager.DestroyWin(sName);
    }
}
