// Stand-in for the game's bridge to the ad networks (CSJ and GDT reward videos). No ad network exists
// here: no video is ever cached or shown, and nothing is granted. The device account comes from the
// setting FISHTANK_ACCOUNT (an environment variable), else the machine's user name.
using System;
using UnityEngine;

public class ADSDK : Utils.Singleton<ADSDK>
{
    // Server time (HeartBeat) up to which the windows may still grant a video reward.
    public int cooldownTime;
    // Videos cached and ready to show, per network; always 0 here.
    public int csjCachedCnt;
    public int gdtCachedCnt;
    // Reward videos the server still allows today, per network.
    public int csjRewardVideoLeft;
    public int gdtRewardVideoLeft;

    public string GetSystemAccount()
    {
        string account = Environment.GetEnvironmentVariable("FISHTANK_ACCOUNT");
        return string.IsNullOrEmpty(account) ? Environment.UserName : account;
    }

    public void InitCSJVideoLeftTime(int left)
    {
        csjRewardVideoLeft = left;
        Debug.Log("ADSDK: CSJ reward videos left today " + left);
    }

    public void InitGDTVideoLeftTime(int left)
    {
        gdtRewardVideoLeft = left;
        Debug.Log("ADSDK: GDT reward videos left today " + left);
    }

    public void OnShowCommonReward()
    {
        Debug.Log("ADSDK: no ad shown");
    }

    public void OnShowUnlimitReward()
    {
        Debug.Log("ADSDK: no ad shown");
    }
}
