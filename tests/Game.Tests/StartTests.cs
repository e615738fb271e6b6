/*
 * Covers the client's first start: which windows the scene opens, which account and password it
 * signs in with, the one-time name and province registration, and the HUD fed from the server's
 * player record. Tests restart the client with Engine.Reset and TestScene.Start or StartAgain
 * while keeping the data folder. The server's players carry over between those starts, and
 * NewDataFolder stands for another device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using KBEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1-3: the first scene, registration and the HUD, played through the start program's scene and the server stand-in.</summary>
public class StartTests
{
        const string Hud = "UIRoot/MainWin/Container/";

    [Fact]
    public void StartOpensTheFirstWindowsAndLogsInWithTheDeviceAccountUnlessOneIsSaved()
    {
        TestScene.NewDataFolder();
        Server server = TestScene.Start();
        // Start opens the mask, bullet screen and main windows, and the player entity stays an
        // Account until registration.
        Assert.NotNull(GameObject.Find("UIRoot/UIMaskWin"));
        Assert.NotNull(GameObject.Find("UIRoot/BulletScreenWin"));
        Assert.NotNull(GameObject.Find("UIRoot/MainWin"));
        Assert.IsType<Account>(KBEngineApp.app.player());
        TestScene.RegisterAs("Nemo", 0);
        Assert.Equal(ADSDK.Instance().GetSystemAccount(), server.state.players.Single().account);

        Engine.Reset();
        // With a saved tmpAccount the second start signs in under that name, so the server ends
        // with the device account's player followed by the saved one.
        PlayerPrefs.SetString("tmpAccount", "saved");
        server = TestScene.Start();
        TestScene.RegisterAs("Dory", 0);
        Assert.Equal(new[] { ADSDK.Instance().GetSystemAccount(), "saved" }, server.state.players.Select(p => p.account));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>Records the password of each sign-in that the client fires.</summary>
    class Logins
    {
        public readonly List<string> passwords = new List<string>();
        /// <summary>
        /// Receives the client's login event through the method name given to registerIn; only the
        /// password is kept.
        /// </summary>
        void login(string account, string password, byte[] datas) { passwords.Add(password); }
    }

    /// <summary>
    /// Builds the first scene with the recorder attached, lets it run, and requires that exactly
    /// one login fired.
    /// </summary>
    static string SignInPassword()
    {
        Logins logins = new Logins();
        FirstScene.Build();
        KBEngine.Event.registerIn("login", logins, "login");
        Engine.Run(1);
        return logins.passwords.Single();
    }

    [Fact]
    public void EachDeviceSignsInWithAPasswordOfItsOwn()
    {
        TestScene.NewDataFolder();
        string password = SignInPassword();
        Engine.Reset();
        // The same data folder after a reset gives the same password, so one device keeps a stable
        // password.
        Assert.Equal(password, SignInPassword());
        TestScene.NewDataFolder();                     // another device, the same account name
        Assert.NotEqual(password, SignInPassword());
    }

    [Fact]
    public void NewAccountRegistersANameAndProvinceOnceAndTheSecondStartSkipsIt()
    {
        TestScene.NewDataFolder();
        Server server = TestScene.Start();
        Assert.NotNull(GameObject.Find("UIRoot/RegisterWin"));

        // An empty name leaves the register window open and creates no player.
        TestScene.RegisterAs("", 2);
        Assert.NotNull(GameObject.Find("UIRoot/RegisterWin"));
        Assert.Empty(server.state.players);

        // Eleven characters are refused with a message box while the next try with ten is
        // accepted, so the limit sits at ten.
        TestScene.RegisterAs("ABCDEFGHIJK", 2);
        Assert.Equal("名字过长，请重新输入.", GameObject.Find("UIRoot/TwoSelectWin/Container/panelbg/Content").GetComponent<Text>().text);
        Engine.Click("UIRoot/TwoSelectWin/Container/panelbg/getbtn");
        Assert.Null(GameObject.Find("UIRoot/TwoSelectWin"));
        Assert.Empty(server.state.players);

        TestScene.RegisterAs("ABCDEFGHIJ", 2);
        Assert.Null(GameObject.Find("UIRoot/RegisterWin"));
        Assert.Equal("ABCDEFGHIJ", ((Avatar)KBEngineApp.app.player()).myName);
        // Province option 2 is stored as 3, one above the index passed in.
        Assert.Equal(3u, server.state.players.Single().province);

        // StartAgain skips the register window and gets the name back from the server.
        TestScene.StartAgain();
        Assert.Null(GameObject.Find("UIRoot/RegisterWin"));
        Assert.Equal("ABCDEFGHIJ", ((Avatar)KBEngineApp.app.player()).myName);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HudShowsThePlayersServerDataAndTheRankAndChatSwitches()
    {
        TestScene.NewDataFolder();
        Server server = TestScene.Start();
        TestScene.RegisterAs("Nemo", 0);
        Player me = server.state.players.Single();
        Assert.Equal(me.coin.ToString(), GameObject.Find(Hud + "playerinfobg/coinvalue").GetComponent<Text>().text);
        Assert.Equal(me.dimond.ToString(), GameObject.Find(Hud + "playerinfobg/dimondvalue").GetComponent<Text>().text);
        Assert.Equal("headicon/" + me.headId, GameObject.Find(Hud + "playerinfobg/head").GetComponent<Image>().sprite.name);
        Engine.Click(Hud + "playerinfobg/head");
        Assert.Equal("Nemo", GameObject.Find("UIRoot/PlayerInfoWin/Container/Text").GetComponent<Text>().text);

        // OpenClose(3) shows the rank button but not the chat one; after OpenClose(2) and a
        // restart, neither is shown.
        server.OpenClose(3);
        Engine.Run(0.2f);
        Assert.NotNull(GameObject.Find(Hud + "bogbg/darkbg/btn5"));
        Assert.Null(GameObject.Find(Hud + "bogbg/darkbg/btn7"));
        server.OpenClose(2);
        TestScene.StartAgain();
        Assert.Null(GameObject.Find(Hud + "bogbg/darkbg/btn5"));
        Assert.Null(GameObject.Find(Hud + "bogbg/darkbg/btn7"));
        Assert.Empty(Engine.Exceptions);
    }
}
