/*
 * Plays the gun upgrade, the fish and pet shops, and the fish, pet and food select windows from
 * MainWin, checking the HUD and the player record that the game server keeps. Each test starts
 * logged in. Some tests change the client's avatar values directly to reach an edge case, and one
 * restarts to check that the top-bar choices persist. Dispose fails a test if any exception was
 * logged. Buy and the 0.2 s runs give the server's answer time to come back before the assertions.
 */
using System;
using System.Linq;
using GameServer;
using KBEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

/// <summary>Jobs 12-16: the gun upgrade, the shops and the select windows, played from MainWin against the server stand-in.</summary>
public class ShopWindowsTests : IDisposable
{
    const string Hud = "UIRoot/MainWin/Container/";
    const string Bar = Hud + "bogbg/darkbg/";
    const string Top = Hud + "topbg/";
    const string Box = "UIRoot/TwoSelectWin/Container/panelbg/";
    const string Shop = "UIRoot/FishShopWin/Container/bg/";

    // Nothing that the frame loop or the server's calls caught and logged.
    public void Dispose() { Assert.Empty(Engine.Exceptions.Select(e => e.Message)); }

    /// <summary>
    /// The client's avatar; tests set its values directly to reach limits without going through the
    /// server.
    /// </summary>
    static Avatar Player() { return (Avatar)KBEngineApp.app.player(); }

    /// <summary>Selects a cell with one of its buttons and presses buy; the server answers.</summary>
    static void Buy(string cell)
    {
        Engine.Click(cell + "btnSelect1");
        Engine.Click(Shop + "btn1");
        Engine.Run(0.2f);
    }

    [Fact]
    public void WeaponSlotUpgradesTheGunForThreeHundredDiamondsUpToLevelEleven()
    {
        Server server = TestScene.StartLoggedIn();
        Assert.Equal("weapon/a1", Icon(Top + "icon4/icon"));
        Engine.Click(Top + "icon4/icon");
        Engine.Run(0.2f);
        Assert.Equal("weapon/a2", Icon("UIRoot/RewardWin/Container/weapon"));
        Assert.Equal("weapon/a2", Icon(Top + "icon4/icon"));
        // 500 diamonds minus the 300-diamond upgrade leaves 200, and the server's gun level is now
        // 2.
        Assert.Equal("200", Text(Hud + "playerinfobg/dimondvalue"));
        Assert.Equal(2, server.state.players[0].gunLevel);

        // With 200 diamonds, below the 300 price, the second upgrade only opens the shortage box.
        Engine.Click(Top + "icon4/icon");
        Engine.Run(0.2f);
        Assert.Equal("钻石不足是否前往观看视频获取?", Text(Box + "Content"));
        Engine.Click(Box + "closebtn");

        // At level 11 with enough diamonds, a click shows no box and the server level stays 2,
        // because the change was made only on the client.
        Player().gunLevel.Num = 11;
        Player().myDimond.Num = 1000;
        Engine.Click(Top + "icon4/icon");
        Engine.Run(0.2f);
        Assert.False(Shown(Box));
        Assert.Equal(2, server.state.players[0].gunLevel);
    }

    [Fact]
    public void FishShopBuysFishAndPetsForDiamondsAfterTheirRequirement()
    {
        Server server = TestScene.StartLoggedIn();
        Engine.Click(Bar + "btn1");
        Engine.Run(0.1f);
        Assert.Equal("类型:加倍鱼", Text(Shop + "Scroll/Content/Cell3/type"));
        Assert.Equal("80", Text(Shop + "Scroll/Content/Cell3/cost"));
        Buy(Shop + "Scroll/Content/Cell3/");
        // Cell3 costs 80 but requires another fish to be unlocked first, so buying it is refused.
        Assert.Equal("请先解锁食人鱼.", Text(Box + "Content"));
        Engine.Click(Box + "closebtn");
        // Cell2 holds fish 3, which is already in the starting unlock list "3".
        Buy(Shop + "Scroll/Content/Cell2/");
        Assert.Equal("已购买.", Text(Box + "Content"));
        Engine.Click(Box + "closebtn");

        // Cell1 is fish 2: buying it appends 2 to the list and takes 50 diamonds, from 500 down to
        // 450.
        Buy(Shop + "Scroll/Content/Cell1/");
        Assert.Equal("FishIcon/2", Icon("UIRoot/RewardWin/Container/icon"));
        Assert.True(Shown(Shop + "Scroll/Content/Cell1/alreadybuy"));
        Assert.Equal("3,2", server.state.players[0].fishUnlock);
        Assert.Equal("450", Text(Hud + "playerinfobg/dimondvalue"));

        // The pet tab hides the fish list. Buying pet Cell0 appends 25 to "29" and takes 100
        // diamonds, leaving 350.
        Engine.Click(Shop + "bg/btnpanel/petbtn");
        Assert.False(Shown(Shop + "Scroll"));
        Buy(Shop + "Scroll2/Content/Cell0/");
        Assert.True(Shown(Shop + "Scroll2/Content/Cell0/alreadybuy"));
        Assert.Equal("29,25", server.state.players[0].petUnlock);
        Assert.Equal("350", Text(Hud + "playerinfobg/dimondvalue"));

        // 10 diamonds are not enough: the shortage box appears and the unlock list is unchanged.
        Player().myDimond.Num = 10;
        Buy(Shop + "Scroll2/Content/Cell1/");
        Assert.Equal("钻石不足是否前往观看视频领取钻石?", Text(Box + "Content"));
        Assert.Equal("29,25", server.state.players[0].petUnlock);
    }

    [Fact]
    public void PetShopMarksThePetBoughtWhenTheServerAnswers()
    {
        Server server = TestScene.StartLoggedIn();
        const string cell = "UIRoot/PetShopWin/Container/bg/Scroll/Content/Cell0/";
        Engine.Click(Bar + "btn2");
        Engine.Run(0.1f);
        Assert.Equal("剑鱼", Text(cell + "name"));
        Assert.True(Shown(cell + "cost"));
        Assert.True(Shown("UIRoot/PetShopWin/Container/bg/Scroll/Content/Cell4/alreadybuy"));

        // This shop selects with btnSelect2 and buys through its own btn1.
        Engine.Click(cell + "btnSelect2");
        Engine.Click("UIRoot/PetShopWin/Container/bg/btn1");
        Engine.Run(0.2f);
        // Once the reply arrives, 25 is on the server list, and the cell swaps its cost for the
        // bought mark.
        Assert.Equal("29,25", server.state.players[0].petUnlock);
        Assert.True(Shown(cell + "alreadybuy"));
        Assert.False(Shown(cell + "cost"));
    }

    [Fact]
    public void UnlocksCountOnlyWholeIdsNotTheirDigits()
    {
        Server server = TestScene.StartLoggedIn();
        Player().fishUnlockStr = "3,12";               // as the server sends them: 12 holds 1 and 2, 125 holds 25
        Player().petUnlockStr = "29,125";
        const string fishes = "UIRoot/FishSelectWin/Container/panelbg/";
        Engine.Click(Bar + "btn4");
        Engine.Run(0.1f);
        // Fish 1 stays locked, although its digit appears inside "12".
        Assert.True(Shown(fishes + "Scroll/Content/Cell0/lock"));
        Engine.Click(fishes + "closebtn");

        Engine.Click(Bar + "btn1");
        Engine.Run(0.1f);
        // Fish 1 is not marked bought, and buying fish 2 turns the server's "3" into "3,2"; the
        // client-side string never reached the server.
        Assert.False(Shown(Shop + "Scroll/Content/Cell0/alreadybuy"));
        Buy(Shop + "Scroll/Content/Cell1/");
        Assert.Equal("3,2", server.state.players[0].fishUnlock);
        Engine.Click(Shop + "closebtn");

        Engine.Click(Bar + "btn2");
        Engine.Run(0.1f);
        // Pet 25 is not marked bought in the pet shop, although "125" contains it.
        Assert.False(Shown("UIRoot/PetShopWin/Container/bg/Scroll/Content/Cell0/alreadybuy"));
        Engine.Click("UIRoot/PetShopWin/Container/bg/closebtn");

        const string pets = "UIRoot/PetSelectWin/Container/panelbg/";
        Engine.Click(Bar + "btn3");
        Engine.Run(0.1f);
        Assert.True(Shown(pets + "Scroll/Content/Cell0/lock"));
        // A locked pet cannot be chosen, so the top bar keeps pet 29.
        Engine.Click(pets + "Scroll/Content/Cell0/btn");
        Engine.Click(pets + "btn");
        Assert.Equal("FishIcon/29", Icon(Top + "icon2/icon"));
    }

    [Fact]
    public void SelectWindowsPutAnUnlockedFishAndPetOnTheTopBarForTheNextStartToo()
    {
        TestScene.StartLoggedIn();
        Engine.Click(Bar + "btn1");
        Engine.Run(0.1f);
        // Fish 1 and pet 25 are bought first, so that each select window has a newly unlocked
        // cell.
        Buy(Shop + "Scroll/Content/Cell0/");
        Engine.Click(Shop + "bg/btnpanel/petbtn");
        Buy(Shop + "Scroll2/Content/Cell0/");
        Engine.Click(Shop + "closebtn");

        const string fishes = "UIRoot/FishSelectWin/Container/panelbg/";
        Engine.Click(Bar + "btn4");
        Engine.Run(0.1f);
        // Cell3 (fish 4) stays locked, while Cell0 (fish 1), just bought, is open.
        Assert.True(Shown(fishes + "Scroll/Content/Cell3/lock"));
        Assert.False(Shown(fishes + "Scroll/Content/Cell0/lock"));
        Engine.Click(fishes + "Scroll/Content/Cell0/btn");
        Engine.Click(fishes + "btn");
        Assert.Equal("FishIcon/1", Icon(Top + "icon1/icon"));
        // The top bar shows the chosen fish's price of 100, and further down the pet's price of
        // 500.
        Assert.Equal("100", Text(Top + "icon1/money/Text"));
        Engine.Click(fishes + "closebtn");

        const string pets = "UIRoot/PetSelectWin/Container/panelbg/";
        Engine.Click(Bar + "btn3");
        Engine.Run(0.1f);
        Engine.Click(pets + "Scroll/Content/Cell0/btn");
        Engine.Click(pets + "btn");
        Assert.Equal("FishIcon/25", Icon(Top + "icon2/icon"));
        Assert.Equal("500", Text(Top + "icon2/money/Text"));

        // Both top-bar choices survive a restart.
        TestScene.StartAgain();
        Assert.Equal("FishIcon/1", Icon(Top + "icon1/icon"));
        Assert.Equal("FishIcon/25", Icon(Top + "icon2/icon"));
    }

    [Fact]
    public void FoodSelectUnlocksAFoodForTwoHundredDiamondsAndTheTankUsesTheChosenOne()
    {
        Server server = TestScene.StartLoggedIn();
        const string cell = "UIRoot/FoodSelectWin/Container/bg/Scroll/Content/Cell1/";
        Engine.Click(Top + "icon3/icon");
        Engine.Run(0.1f);
        Assert.Equal("每个饲料消耗10金币,增加鱼的体力30.", Text(cell + "desbg/Text"));
        // The select button stays hidden until the food is unlocked.
        Assert.False(Shown(cell + "selectbtn"));
        Engine.Click(cell + "unlockbtn");
        Engine.Run(0.2f);
        Assert.Equal("FoodIcon/2", Icon("UIRoot/RewardWin/Container/food"));
        Assert.Equal("1,2", server.state.players[0].foodUnlock);
        // The unlock takes 200 diamonds, from 500 down to 300, and appends food 2 to the server's
        // list.
        Assert.Equal("300", Text(Hud + "playerinfobg/dimondvalue"));

        Engine.Click(cell + "selectbtn");
        Assert.Equal("FoodIcon/2", Icon(Top + "icon3/icon"));
        Assert.Equal("10", Text(Top + "icon3/money/Text"));
        // A tap on the tank spends the chosen food's 10 coins, taking 1000 down to 990, and spawns
        // a food2 pellet.
        Engine.Tap(0, 0);
        Engine.Run(0.1f);
        Assert.Equal("990", Text(Hud + "playerinfobg/coinvalue"));
        Assert.True(Shown("GameWorld/foodRoot/food(Clone)/food2"));

        // 100 diamonds are below the 200 price, so only the box appears and the food list stays
        // "1,2".
        Player().myDimond.Num = 100;
        Engine.Click("UIRoot/FoodSelectWin/Container/bg/Scroll/Content/Cell2/unlockbtn");
        Engine.Run(0.2f);
        Assert.Equal("钻石不足200，是否前往观看视频领取钻石?", Text(Box + "Content"));
        Assert.Equal("1,2", server.state.players[0].foodUnlock);
    }
}
