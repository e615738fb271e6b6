/*
 * Account entity handlers that drive registration. When the server reports a new account, the
 * register window opens; a successful avatar creation (retcode 1) closes it, and any other code
 * leaves it open. On initialisation the entity registers for the create-avatar click event and
 * announces login success with the entity uuid, its id and itself.
 */
namespace KBEngine
{
  using KBEngine;
  using System; 
  using UnityEngine; 
  
  public class Account : AccountBase
  { 
    /// <summary>
    /// AccountBase::reqCreateAvatar 调用此方法返回调用结果。
    /// 玩家创建角色成功后，cell属性已经被服务端创建完毕。
    /// </summary>
    public override void SC_sendCreateAvatarResult(Byte retcode)
    {
        if (retcode == 1)//创建角色成功
        {
        UI.Controller.UIManager.DestroyWin(WName.RegisterWin, false);
        } 
    }
    public override void SC_sendIsNew()
    {
      UI.Controller.UIManager.CreateWin(WName.RegisterWin, false);
    }
    public void AccountCreateAvatarClick(string name,string  province)
    {
    }
    public override void __init__()
    {
        KBEngine.Event.registerOut("AccountCreateAvatarClick", this, "AccountCreateAvatarClick");
        KBEngine.Event.fireOut("onLoginSuccessfully", new object[]{ KBEngineApp.app.entity_uuid, id, this});
    }
  }
  
} 
