/*
 * Plays the social windows end to end. Each test starts the client scene against the in-process
 * server, clicks bottom-bar buttons and window controls by their UI path, and checks texts,
 * visibility and the server's player records. StartAmong seeds other players before the new player
 * registers, so that player comes after them in server.state.players. Some tests change server
 * state directly partway through to show what the windows fetch on the next request. Each test
 * ends by asserting that the frame loop caught no exceptions.
 */
using System;
using System.Linq;
using GameServer;
using KBEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

/// <summary>Jobs 17-22: rank boards, province board, chat, bullet screen, daily check-in and donating, played from the start program.</summary>
public class SocialWindowsTests
{
    /// <summary>
    /// Path prefix of the bottom bar; these tests use btn5 for the rank boards, btn6 for the
    /// province board, btn7 for chat, btn8 for check-in and btn10 for donating.
    /// </summary>
    const string Bar = "UIRoot/MainWin/Container/bogbg/darkbg/";

    /// <summary>Other players already on the server, then a new player "Nemo" from province 1 (1000 coins, 500 diamonds, level 1).</summary>
    static Server StartAmong(params Player[] others)
    {
        // A fresh data folder comes before Start, so stored data from earlier tests does not carry
        // over.
        TestScene.NewDataFolder();
        Server server = TestScene.Start();
        // The others are added before registering, so the new player is appended after them and
        // every board ranks all of them; the donate test relies on this when it takes
        // players.Last() as its own record.
        server.state.players.AddRange(others);
        TestScene.RegisterAs("Nemo", 0);
        return server;
    }

    /// <summary>
    /// Reads the two-button message box's text, then clicks its button to close it, so the next
    /// failing check can open a new box and be read the same way.
    /// </summary>
    static string MessageBox()
    {
        string text = Text("UIRoot/TwoSelectWin/Container/panelbg/Content");
        Engine.Click("UIRoot/TwoSelectWin/Container/panelbg/getbtn");
        return text;
    }

    [Fact]
    public void RankBoardsPageByFourAndShowMyRank()
    {
        // Seven players by coins: 5000, 4000, 3000, 2000, 1500, the new player's 1000, then 500,
        // so the new player ranks 6th and four per page gives two pages. Diamonds are the index 0
        // to 5, all below the new player's 500; levels are all 2, above the new player's 1.
        Server server = StartAmong(new[] { 5000, 4000, 3000, 2000, 1500, 500 }.Select((c, i) =>
            new Player { dbid = (uint)i + 1, name = "P" + (i + 1), coin = (ulong)c, dimond = (uint)i, lv = 2 }).ToArray());
        const string R = "UIRoot/RankWin/Container/panelbg/";
        Engine.Click(Bar + "btn5");
        Engine.Run(0.2f);
        // Page 1 of 2; rank 1 shows its rankbg1 badge, while rank 4 (Cell3) shows the number 4 and
        // 2000 coins.
        Assert.Equal("1/2", Text(R + "Text"));
        Assert.Equal("P1", Text(R + "Scroll/Content/Cell0/name"));
        Assert.True(Shown(R + "Scroll/Content/Cell0/rankbg1"));
        Assert.Equal("4", Text(R + "Scroll/Content/Cell3/NormalRank"));
        Assert.Equal("2000", Text(R + "Scroll/Content/Cell3/value"));
        // The own-rank strip shows 6th with 1000 coins even though page 1 does not list the new
        // player.
        Assert.Equal("第6名", Text(R + "myrank/rankvalue"));
        Assert.Equal("1000", Text(R + "myrank/value"));

        Engine.Click(R + "RightArrow");
        Engine.Run(0.2f);
        // Page 2 holds ranks 5 to 7, so the new player sits in the second cell and the fourth cell
        // is hidden.
        Assert.Equal("2/2", Text(R + "Text"));
        Assert.Equal("Nemo", Text(R + "Scroll/Content/Cell1/name"));
        Assert.Equal("6", Text(R + "Scroll/Content/Cell1/NormalRank"));
        Assert.False(Shown(R + "Scroll/Content/Cell3"));
        Engine.Click(R + "LeftArrow");
        Engine.Run(0.2f);
        Assert.Equal("1/2", Text(R + "Text"));

        // Switching to the diamond board re-sorts it: 500 diamonds beat the others' 0 to 5, so the
        // new player is first.
        Engine.Click(R + "btnpanel/dimond/btn");
        Engine.Run(0.2f);
        Assert.True(Shown(R + "btnpanel/dimond/light"));
        Assert.Equal("Nemo", Text(R + "Scroll/Content/Cell0/name"));
        Assert.True(Shown(R + "Scroll/Content/Cell0/dimond"));
        Assert.Equal("500", Text(R + "Scroll/Content/Cell0/value"));
        Assert.Equal("第1名", Text(R + "myrank/rankvalue"));

        // On the level board every other player is level 2, so the top value is 2 and the level-1
        // new player is last, 7th.
        Engine.Click(R + "btnpanel/lvrank/btn");
        Engine.Run(0.2f);
        Assert.Equal("2", Text(R + "Scroll/Content/Cell0/value"));
        Assert.Equal("第7名", Text(R + "myrank/rankvalue"));

        server.state.players.RemoveAll(p => p.name != "Nemo");   // the board shrinks to one page
        // Paging forward after the list shrank still asks for page 2; the test expects an empty
        // page, and the final check expects no exception.
        Engine.Click(R + "RightArrow");
        Engine.Run(0.2f);
        Assert.False(Shown(R + "Scroll/Content/Cell0"));        // page 2 came back empty
        Engine.Click(R + "closebtn");
        // After closebtn the window is no longer found under UIRoot.
        Assert.Null(Engine.FindPath("UIRoot/RankWin"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ProvinceBoardShowsEachProvincesCoinsAgainstTheTop()
    {
        // Both seeded players are in province 5, so it tops the board with 3000 + 1000 = 4000
        // coins. The new player's province follows with 1000, which fills 1000 / 4000 = 0.25 of
        // its bar.
        StartAmong(new Player { dbid = 1, name = "A", province = 5, coin = 3000 }, new Player { dbid = 2, name = "B", province = 5, coin = 1000 });
        const string P = "UIRoot/ProvinceRankWin/Container/panelbg/Scroll/Content/";
        Engine.Click(Bar + "btn6");
        Assert.Equal("内蒙古", Text(P + "Cell0/Text"));
        Assert.Equal("4000", Text(P + "Cell0/slider/icon/Text"));
        Assert.Equal("北京", Text(P + "Cell1/Text"));
        Assert.Equal(0.25f, Engine.FindPath(P + "Cell1/slider").GetComponent<Image>().fillAmount);
        // Cell36 is a province with no players; it is listed with 0 rather than left out.
        Assert.Equal("0", Text(P + "Cell36/slider/icon/Text"));
        Engine.Click("UIRoot/ProvinceRankWin/Container/panelbg/closebtn");
        Assert.Null(Engine.FindPath("UIRoot/ProvinceRankWin"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ChatSendsWithAnEmojiAndTellsMyMessagesApart()
    {
        TestScene.StartLoggedIn();
        const string C = "UIRoot/ChatWin/Container/bg/";
        Engine.Click(Bar + "btn7");
        Engine.Run(0.5f);
        Engine.Click(C + "emojipanelbtn");
        // The clicked emoji's marker text is appended after the typed text in the input field.
        Engine.Type(C + "Input", "hi");
        Engine.Click(C + "emojipanel/Scroll/Content/Cell2/img");
        Assert.Equal("hi[表情3]", Engine.FindPath(C + "Input").GetComponent<InputField>().text);
        Engine.Click(C + "sendbtn");
        Assert.Equal("", Engine.FindPath(C + "Input").GetComponent<InputField>().text);
        // Another player's message as the server passes it on, the latest one. The chat list (ChatWinController's)
        // outlives a scene, so only the last two rows are this test's.
        KBEngineApp.app.callEntity(KBEngineApp.app.player().id, "SC_sendTalkResponse",
            new TALK_INFO { flag = 99, time = uint.MaxValue, name = "Dory", content = "yo", headId = 2, lv = 3 });
        Engine.Run(0.2f);

        // Keeps the shown rows among Row0 to Row5. The injected message carries the largest
        // possible time, so it comes last, and the own line sent just before it is second to last.
        string[] rows = Enumerable.Range(0, 6).Select(i => C + "Scroll/Content/Row" + i).Where(Shown).ToArray();
        string mine = rows[rows.Length - 2], other = rows[rows.Length - 1];
        // Each row has both a Mine and an Other layout and shows one, chosen by whether the local
        // player sent the line.
        Assert.True(Shown(mine + "/Mine"));
        Assert.False(Shown(mine + "/Other"));
        Assert.Equal("Nemo", Text(mine + "/Mine/name"));
        Assert.Equal("hi[表情3]", Text(mine + "/Mine/content"));
        Assert.True(Shown(other + "/Other"));
        Assert.False(Shown(other + "/Mine"));
        Assert.Equal("yo", Text(other + "/Other/content"));
        Engine.Click("UIRoot/ChatWin/mask");
        Engine.Run(0.5f);
        Assert.Null(Engine.FindPath("UIRoot/ChatWin"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ChatLinesReachAnotherPlayerAtTheNextLoginAndStayInOrder()
    {
        const string C = "UIRoot/ChatWin/Container/bg/";
        // The first account sends a line, which must still be there for the second account after
        // the restart.
        TestScene.StartLoggedIn("Bob");
        Engine.Click(Bar + "btn7");
        Engine.Type(C + "Input", "hi from bob");
        Engine.Click(C + "sendbtn");
        Engine.Run(0.2f);

        // Alice on the next start, a new program: the chat list of the last one is gone.
        Engine.Reset();
        ((ChatWinController)UI.Controller.UIManager.GetWinController(WName.ChatWin)).talkList.values.Clear();
        // A different saved account name makes the next Start sign in as a second player on the
        // same server data.
        PlayerPrefs.SetString("tmpAccount", "alice");
        TestScene.Start();
        TestScene.RegisterAs("Alice", 0);
        Engine.Click(Bar + "btn7");
        Engine.Type(C + "Input", "hi bob");
        Engine.Click(C + "sendbtn");
        Engine.Run(0.2f);
        // The earlier player's line arrives as Row0 in the Other layout and the new own line
        // follows as Row1, so history comes back in sending order.
        Assert.Equal("hi from bob", Text(C + "Scroll/Content/Row0/Other/content"));
        Assert.Equal("hi bob", Text(C + "Scroll/Content/Row1/Mine/content"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BulletScreenCarriesAMessageAcrossAndTheSettingTurnsItOffAndOn()
    {
        TestScene.StartLoggedIn();
        const string B = "UIRoot/BulletScreenWin/Container/";
        Engine.Click(Bar + "btn7");
        Engine.Run(0.5f);
        Engine.Type("UIRoot/ChatWin/Container/bg/Input", "hi");
        Engine.Click("UIRoot/ChatWin/Container/bg/sendbtn");
        Engine.Run(1);
        // A sent chat line also goes to the bullet screen, formatted as name(level):content.
        Assert.Equal("Nemo(lv1):hi", Text(B + "Pool/Cell0/bg/Text"));
        // After the run the bullet is part way across, inside the asserted horizontal bounds; 15
        // more later it has left and its pool cell is hidden.
        float x = Engine.FindPath(B + "Pool/Cell0").transform.localPosition.x;
        Assert.InRange(x, -786f, 684f);
        Engine.Run(15);
        Assert.False(Shown(B + "Pool/Cell0"));

        Engine.Click("UIRoot/MainWin/Container/settingbtn");
        // bg3 in the settings toggles the bullet screen: one click hides the whole container and
        // its check mark, and a second click shows it again.
        Engine.Click("UIRoot/SettingWin/Container/bg3");
        Assert.False(Shown(B));
        Assert.False(Shown("UIRoot/SettingWin/Container/bg3/check"));
        Engine.Click("UIRoot/SettingWin/Container/bg3");
        Assert.True(Shown(B));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DailyCheckInSignsInTodayOnceWithItsReward()
    {
        Server server = TestScene.StartLoggedIn();
        Player me = server.state.players.Single();
        me.signInDays = 4; // signed in on four earlier days; day 5 gives 50 diamonds
        const string D = "UIRoot/DailyCheckInWin/Container/panelbg/Scroll/Content/";
        Engine.Click(Bar + "btn8");
        Engine.Run(0.2f);
        // Cells are zero-based, so Cell4 is the fifth day, today's after four earlier sign-ins;
        // Cell3's button is gone because that day is done.
        Assert.Equal("第五天", Text(D + "Cell4/Text"));
        Assert.Equal("50", Text(D + "Cell4/Dimond/Text"));
        Assert.False(Shown(D + "Cell3/getbtn"));

        Engine.Click(D + "Cell4/getbtn");
        Engine.Run(0.2f);
        Assert.True(Shown("UIRoot/RewardWin/Container/dimondicon"));
        Assert.False(Shown(D + "Cell4/getbtn"));
        // The 500 starting diamonds plus the day's 50 give 550, and the server's count moves from
        // 4 to 5.
        Assert.Equal("550", Text("UIRoot/MainWin/Container/playerinfobg/dimondvalue"));
        Assert.Equal(5, me.signInDays);

        Engine.Click("UIRoot/DailyCheckInWin/Container/panelbg/closebtn");
        Engine.Click(Bar + "btn8");
        Engine.Run(0.2f);
        // Reopened on the same day, none of the first 30 cells shows a claim button.
        Assert.DoesNotContain(Enumerable.Range(0, 30), i => Shown(D + "Cell" + i + "/getbtn"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DonateChecksTheAmountsAndGivesToAnotherPlayer()
    {
        Player friend = new Player { dbid = 1, name = "Dory" };
        Server server = StartAmong(friend);
        const string W = "UIRoot/DonateWin/Container/";
        Engine.Click(Bar + "btn10");
        // The checks fire in this order for these inputs: a non-numeric UID, then an empty coin
        // field, then a negative amount, then more than the 1000 coins held. Each message is read
        // and closed with MessageBox before the next input.
        Engine.Type(W + "dbid", "Dory");
        Engine.Click(W + "btn");
        Assert.Equal("未填写正确UID", MessageBox());
        Engine.Type(W + "dbid", "1");
        Engine.Click(W + "btn");
        Assert.Equal("未填写金币数量", MessageBox());
        Engine.Type(W + "coin", "-5");
        Engine.Click(W + "btn");
        Assert.Equal("金币数量填写不正确", MessageBox());
        Engine.Type(W + "coin", "5000");
        Engine.Click(W + "btn");
        Assert.Equal("金币数量不足", MessageBox());

        // The server's record of me grows rich (as after earning elsewhere); a donation brings it to the client.
        server.state.players.Last().coin = 5000000000;
        Engine.Type(W + "coin", "1");
        Engine.Type(W + "dimond", "20");
        Engine.Click(W + "btn");
        Engine.Run(0.2f);
        // Last() is the new player's own record because StartAmong registers after adding the
        // friend. The friend ends at 1001 coins and 520 diamonds, and the HUD shows 5000000000 - 1
        // = 4999999999 and 500 - 20 = 480, so the reply carries the server's balance rather than
        // the client's old 1000.
        Assert.Equal(1001UL, friend.coin);
        Assert.Equal(520u, friend.dimond);
        Assert.Equal("4999999999", Text("UIRoot/MainWin/Container/playerinfobg/coinvalue"));
        Assert.Equal("480", Text("UIRoot/MainWin/Container/playerinfobg/dimondvalue"));
        // uint.MaxValue (4294967295) is below the 4999999999 now held, yet it still gets its own
        // rejection, so the amount is capped apart from the balance check.
        Engine.Type(W + "coin", uint.MaxValue.ToString());
        Engine.Click(W + "btn");
        Assert.Equal("金币数量过大", MessageBox());
        Assert.Empty(Engine.Exceptions);
    }
}
