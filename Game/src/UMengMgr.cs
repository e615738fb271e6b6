/*
 * Routes game analytics through the SDK's Analytics and GA classes, as a scene singleton reached
 * through Singleton<UMengMgr>.Instance(). On Start it starts the session for the configured key
 * and channel, then signs in a profile using the account id from ADSDK. On quit it signs that
 * profile off. The remaining methods pass page, custom-event, payment, item, virtual-currency,
 * level, profile and user-level calls straight through to the SDK.
 */
using UnityEngine;
using Umeng;
using Utils;

/// <summary>
/// Instance() resolves to the UMengMgr in the scene, or adds one to a GameObject named "Singleton"
/// if none exists.
/// </summary>
public class UMengMgr : Singleton<UMengMgr>
{
    void Start()
    {
        Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "安卓");
        // ADSDK.Instance() must return a usable object here, because its result is dereferenced
        // without a null check.
        GA.ProfileSignIn(ADSDK.Instance().GetSystemAccount());

    }

    public void Init()
    {
        return;
    }

    private void OnApplicationPause(bool isPause)
    {
    }

    /// <summary>
    /// Ends the profile session that Start signed in.
    /// </summary>
    private void OnApplicationQuit()
    {
        GA.ProfileSignOff();
    }

    // 页面开始
    public void PageBegin(string beginWin)
    {
        Analytics.PageBegin(beginWin);
    }

    // 页面结束
    public void PageEnd(string endWin)
    {
        Analytics.PageEnd(endWin);
    }

    // 自定义事件
    public void Event(string events)
    {
        Analytics.Event(events);
    }

    public void Event(string events, string param)
    {
        Analytics.Event(events, param);
    }

    /// <summary>
    /// Sends the event together with key-value attributes from the dictionary.
    /// </summary>
    public void Event(string events, System.Collections.Generic.Dictionary<string, string> dict)
    {
        Analytics.Event(events, dict);
    }

    // 支付
    public void Pay(double cash, GA.PaySource source, double coin)
    {
        GA.Pay(cash, source, coin);
    }

    public void Pay(double cash, GA.PaySource source, string item, int amount, double price)
    {
        GA.Pay(cash, source, item, amount, price);
    }

    // 购买道具
    public void Buy(string item, int amount, double price)
    {
        GA.Buy(item, amount, price);
    }


    // 虚拟货币增加
    public void CumulateVarAdd(string item, int amount)
    {
        // A currency gain is sent as an item purchase priced at 0.
        GA.Buy(item, amount, 0d);
    }

    // 虚拟货币消耗
    public void CumulateVarMinus(string item, int amount)
    {
        // A currency spend is sent as an item use priced at 0, which mirrors CumulateVarAdd.
        GA.Use(item, amount, 0d);
    }

    // 使用道具
    public void Use(string item, int amount, double price)
    {
        GA.Use(item, amount, price);
    }

    // 游戏开始
    public void StartLevel(string level)
    {
        GA.StartLevel(level);
    }

    // 游戏通过
    public void FinishLevel(string level)
    {
        GA.FinishLevel(level);
    }

    // 游戏失败
    public void FailLevel(string level)
    {
        GA.FailLevel(level);
    }

    public void ProfileSignIn(string userId)
    {
        GA.ProfileSignIn(userId);
    }

    public void ProfileSignIn(string userId, string provider)
    {
        GA.ProfileSignIn(userId, provider);
    }

    public void ProfileSignOff()
    {
        GA.ProfileSignOff();
    }

    public void SetUserLevel(int level)
    {
        GA.SetUserLevel(level);
    }
}
