/*
 * Lets other code toggle the bullet screen's visibility, passing the request on only after the
 * window has attached itself in its InitSetting.
 */
using UnityEngine;
using UI.Controller;
public class BulletScreenWinController : WinController
{
    public BulletScreenWin win;
    public BulletScreenWinController(string uiName) : base(uiName)
    {
    }

    public void SwitchBulletOnOff(bool isOn)
    {
        if(win != null)
        {
            win.SwitchBulletScreenOnOff(isOn);
        }
    }
}
