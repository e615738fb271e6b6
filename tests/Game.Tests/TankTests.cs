using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 4-11 and 32-34, 37: the tank (World and its entities in the frame loop), sound, heartbeat, ad and
// analytics stand-ins, and ITweenPosition.
public class TankTests
{
    public TankTests()
    {
        TestScene.NewDataFolder();
        new GameObject("Singleton");
        Umeng.Analytics.Calls.Clear();
    }

    [Fact]
    public void ITweenPositionMovesAlongItsCurveAndCallsBack()
    {
        var go = new GameObject("Tween");
        var tp = go.AddComponent<ITweenPosition>();
        tp.from = new Vector3(0, 1, 0);
        tp.to = new Vector3(3, 1, 0);
        tp.duration = 1f;
        tp.delay = 0.5f;
        tp.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.1f), new Keyframe(1, 1));
        int updates = 0;
        GameObject finished = null;
        tp.SetOnUpdate(g => updates++);
        tp.onFinished = g => finished = g;

        tp.PlayDefinedCurve();
        Engine.Run(0.5f);
        Assert.Equal(0f, go.transform.localPosition.x, 2);
        Engine.Run(0.5f);
        Assert.Equal(0.3f, go.transform.localPosition.x, 1);
        Assert.Null(finished);
        Engine.Run(0.6f);
        Assert.Equal(3f, go.transform.localPosition.x, 3);
        Assert.Same(go, finished);
        Assert.InRange(updates, 40, 50);
    }

    [Fact]
    public void HeartBeatTimeAdvancesFromTheServersBeat()
    {
        Utils.Singleton<HeartBeat>.Instance().OnHeatBeat(1000);
        Engine.Run(3.5f);
        Assert.Equal(1003, HeartBeat.Instance().GetServerTime());
    }

    [Fact]
    public void UMengMgrStartsOnceAttachedAndPassesPagesOn()
    {
        Environment.SetEnvironmentVariable("FISHTANK_ACCOUNT", "tester");
        UMengMgr.Instance().Init();
        Engine.Step();
        UMengMgr.Instance().PageBegin("MainWin");
        UMengMgr.Instance().CumulateVarMinus("coin", 5);
        Environment.SetEnvironmentVariable("FISHTANK_ACCOUNT", null);
        Assert.Equal(new[] { "StartWithAppKeyAndChannelId YOUR_UMENG_APP_KEY 安卓", "ProfileSignIn tester", "PageBegin MainWin", "Use coin 5 0" },
            Umeng.Analytics.Calls);
    }

    [Fact]
    public void MusicSwitchedOffStaysOffAfterRestart()
    {
        BgmMgr.Instance().PlayBgMusic();
        var music = BgmMgr.Instance().GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        BgmMgr.Instance().SetBgmOnOff(false);
        Assert.False(music.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("FishTank_BgMusicOn", 1));

        Engine.Reset();
        new GameObject("Singleton");
        BgmMgr.Instance().PlayBgMusic();
        Assert.False(BgmMgr.Instance().GetComponent<AudioSource>().isPlaying);
        BgmMgr.Instance().SetBgmOnOff(true);
        Assert.True(BgmMgr.Instance().GetComponent<AudioSource>().isPlaying);
    }
}
