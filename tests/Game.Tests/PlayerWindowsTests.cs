/*
 * Drives MainWin by clicking object paths, then checks texts, icons, visibility, the world's
 * entity pools and the player records saved on the game server. Each test begins logged in through
 * TestScene.StartLoggedIn. Some tests restart with StartAgain to check what survives a restart.
 * Dispose fails a test if any exception was logged while it ran. The path constants name the HUD,
 * its top bar, the two-choice message box and the player info window.
 */
using System;
using System.Linq;
using GameServer;
using KBEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

/// <summary>Jobs 23-27: the fish manager, the machines, the player's info, head and name, and the settings, played from MainWin against the server stand-in.</summary>
public class PlayerWindowsTests : IDisposable
{
    const string Hud = "UIRoot/MainWin/Container/";
    const string Top = Hud + "topbg/";
    const string Box = "UIRoot/TwoSelectWin/Container/panelbg/";
    const string Info = "UIRoot/PlayerInfoWin/Container/";

    // Nothing that the frame loop or the server's calls caught and logged.
    public void Dispose() { Assert.Empty(Engine.Exceptions.Select(e => e.Message)); }


    /// <summary>
    /// Clicks a button, then runs 0.2 s of frames, the same wait the tests use after clicks whose
    /// answer comes from the server.
    /// </summary>
    static void Open(string button)
    {
        Engine.Click(button);
        Engine.Run(0.2f);
    }

    [Fact]
    public void FishMgrWinListsTheTanksFishAndPetsAndReleasesOne()
    {
        Server server = TestScene.StartLoggedIn();
        const string M = "UIRoot/FishMgrWin/Container/bg/";
        // Top-bar icons 1 and 2 are clicked before the manager opens; the lists then hold fish
        // type 3 and one pet.
        Engine.Click(Top + "icon1/icon");
        Engine.Click(Top + "icon2/icon");
        Open(Hud + "bogbg/darkbg/btn9");
        Assert.Equal("类型:金币鱼", Text(M + "FishScroll/Content/Cell0/typetxt"));
        Assert.Equal("FishIcon/3", Icon(M + "FishScroll/Content/Cell0/headbg/icon"));
        // The pet list stays hidden until the pet tab is chosen.
        Assert.False(Shown(M + "PetScroll"));

        Engine.Click(M + "bg1/petbtn");
        Assert.Equal("类型:搬运鱼", Text(M + "PetScroll/Content/Cell0/typetxt"));
        // Releasing the pet hides its cell and empties the pet pool. The fish pool keeps its
        // single fish, and the server's list holds only fish 3.
        Engine.Click(M + "PetScroll/Content/Cell0/btn");
        Engine.Run(0.2f);
        Assert.False(Shown(M + "PetScroll/Content/Cell0"));
        Assert.Empty(World.instance.petEntityPool);
        Assert.Single(World.instance.fishEntityPool);
        Assert.Equal(new ushort[] { 3 }, server.state.players[0].fishes.Select(f => f.fishid));

        Engine.Click(M + "bg1/closebtn");
        Assert.False(Shown("UIRoot/FishMgrWin"));
    }

    [Fact]
    public void MachineWinUnlocksAutoFeedAndAutoPickAndSetsTheAmountTheTankFeeds()
    {
        Server server = TestScene.StartLoggedIn();
        const string M = "UIRoot/MachineWin/Container/bg/bg1/";
        Engine.Click(Top + "icon1/icon");
        Open(Top + "icon5/icon");
        Assert.False(Shown(M + "autofeed/close"));
        Engine.Click(M + "autofeed/unlock");
        Engine.Run(0.2f);
        Assert.False(Shown(M + "autofeed/unlock"));
        Assert.True(Shown(M + "autofeed/close"));

        Engine.Click(M + "petbtn");
        Engine.Click(M + "autopickup/unlock");
        Engine.Run(0.2f);
        Assert.True(Shown(M + "autopickup/close"));
        Assert.Equal("200", Text(Hud + "playerinfobg/dimondvalue"));
        // Both flags are now 1 on the server, and the two unlocks have left 200 diamonds.
        Assert.Equal(new byte[] { 1, 1 }, new[] { server.state.players[0].autoFeed, server.state.players[0].autoPickup });

        Engine.Click(M + "fishbtn");
        Engine.Run(10f);                              // past the first auto-feed, which found the amount 0
        string coins = Text(Hud + "playerinfobg/coinvalue");
        // Slider position 1 shows a cost of 12 and sets the feeding interval to 5 s.
        Engine.Select(M + "autofeed/Slider", 1);
        Assert.Equal("12", Text(M + "autofeed/cost"));
        Assert.Equal(5f, World.instance.playerEntity.defaultDeltaTime);
        Engine.Run(5.2f);                             // one pellet of 5 coins in the next 5 s
        Assert.Equal(int.Parse(coins) - 5, int.Parse(Text(Hud + "playerinfobg/coinvalue")));

        // The 5 s interval and the unlocked auto-feed both survive a restart.
        TestScene.StartAgain();
        Assert.Equal(5f, World.instance.playerEntity.defaultDeltaTime);
        Open(Top + "icon5/icon");
        Assert.True(Shown(M + "autofeed/close"));
    }

    [Fact]
    public void OnlineTimeRaisesTheLevelAndAgesTheFishAcrossARestart()
    {
        Server server = TestScene.StartLoggedIn();
        // The play time is set on the server record; with the 16 s run that follows, the restart
        // is expected to show level 2.
        server.state.players[0].livetime = 8630;
        // This fish is added only on the server record, so its age after the restart has to come
        // from the saves made during the 16 s run.
        server.state.players[0].fishes.Add(new FishRecord { uuid = 77, fishid = 2 });   // a meat fish
        Engine.Run(16f);                              // the 15 s coin sync reaches the server, which saves
        TestScene.StartAgain();
        Assert.InRange(World.instance.GetFishByUuid(77).livingTime.Num, 12u, 15u);
        Open(Hud + "playerinfobg/head");
        Assert.Equal("LV.2", Text(Info + "level"));
    }

    [Fact]
    public void PlayerInfoWinShowsThePlayerAndAPickedHeadReachesTheHud()
    {
        Server server = TestScene.StartLoggedIn();
        Open(Hud + "playerinfobg/head");
        // Name, level, UID, coins, diamonds, fish limit and pet limit, read in this order.
        Assert.Equal(new[] { "Nemo", "LV.1", "UID: 1", "1000", "500", "15", "1" },
            new[] { "Text", "level", "UID", "darkbg/coinText", "darkbg/dimondText", "darkbg/fishuplimit", "darkbg/petuplimit" }.Select(p => Text(Info + p)));
        Assert.False(Shown(Info + "selectheadpanel"));

        Engine.Click(Info + "kuang/Head");
        // Cells count from 0 and head icons from 1: Cell19 shows headicon/20, so picking Cell4
        // gives headicon/5 and a headId of 5 on the server.
        Assert.Equal("headicon/20", Icon(Info + "selectheadpanel/Scroll/Content/Cell19/head"));
        Engine.Click(Info + "selectheadpanel/Scroll/Content/Cell4/head");
        Engine.Run(0.2f);
        Assert.False(Shown(Info + "selectheadpanel"));
        Assert.Equal("headicon/5", Icon(Info + "kuang/Head"));
        Assert.Equal("headicon/5", Icon(Hud + "playerinfobg/head"));
        Assert.Equal(5, server.state.players[0].headId);

        // A click on the mask closes the window.
        Engine.Click("UIRoot/PlayerInfoWin/mask");
        Assert.False(Shown("UIRoot/PlayerInfoWin"));
    }

    [Fact]
    public void ChangeNameWinRenamesForFiftyDiamondsAfterItsChecks()
    {
        Server server = TestScene.StartLoggedIn();
        const string C = "UIRoot/ChangeNameWin/Container/";
        Open(Hud + "playerinfobg/head");
        Open(Info + "changename");
        // An eleven-character name is refused with a message, and the box is closed before the
        // next attempt.
        Engine.Type(C + "name", "ABCDEFGHIJK");
        Engine.Click(C + "btn");
        Assert.Equal("名字过长，请重新输入.", Text(Box + "Content"));
        Engine.Click(Box + "closebtn");

        Engine.Type(C + "name", "Dory");
        // Dropdown index 4 is saved as province 5, the index plus one.
        Engine.Select(C + "Dropdown", 4);
        Engine.Click(C + "btn");
        Engine.Run(0.2f);
        Assert.Equal("Dory", Text(Info + "Text"));
        // 500 diamonds minus the 50-diamond rename leaves 450.
        Assert.Equal("450", Text(Hud + "playerinfobg/dimondvalue"));
        Assert.Equal(("Dory", 5u), (server.state.players[0].name, server.state.players[0].province));

        ((Avatar)KBEngineApp.app.player()).myDimond.Num = 49;
        Engine.Type(C + "name", "Marlin");
        Engine.Click(C + "btn");
        Engine.Run(0.2f);
        Assert.Equal("钻石不足50.", Text(Box + "Content"));
        Assert.Equal("Dory", server.state.players[0].name);
        Engine.Click(Box + "closebtn");
        Engine.Click("UIRoot/ChangeNameWin/mask");
        Assert.False(Shown("UIRoot/ChangeNameWin"));
    }

    [Fact]
    public void SettingWinSwitchesMusicSoundsAndBulletScreenAndKeepsThemAcrossARestart()
    {
        TestScene.StartLoggedIn();
        const string S = "UIRoot/SettingWin/Container/";
        Open(Hud + "settingbtn");
        // All three checks start shown, and each click on bg1 to bg3 turns its setting off.
        Assert.True(Shown(S + "bg1/check") && Shown(S + "bg2/check") && Shown(S + "bg3/check"));
        Engine.Click(S + "bg1");
        Engine.Click(S + "bg2");
        Engine.Click(S + "bg3");
        Assert.False(BgmMgr.Instance().GetComponent<AudioSource>().isPlaying);
        Assert.False(Shown("UIRoot/BulletScreenWin/Container"));
        Engine.Click(S + "closebtn");

        // After a restart, music and the bullet screen are still off and no check is shown.
        // Turning bg1 and bg3 back on restores both.
        TestScene.StartAgain();
        Assert.False(BgmMgr.Instance().GetComponent<AudioSource>().isPlaying);
        Assert.False(Shown("UIRoot/BulletScreenWin/Container"));
        Open(Hud + "settingbtn");
        Assert.False(Shown(S + "bg1/check") || Shown(S + "bg2/check") || Shown(S + "bg3/check"));
        Engine.Click(S + "bg1");
        Engine.Click(S + "bg3");
        Assert.True(BgmMgr.Instance().GetComponent<AudioSource>().isPlaying);
        Assert.True(Shown("UIRoot/BulletScreenWin/Container"));
    }
}
