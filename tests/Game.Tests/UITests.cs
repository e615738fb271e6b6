/*
 * Tests for the window framework build a small engine scene, open windows through UIManager or the
 * Helper shortcuts, and advance the engine a step before looking inside them. They then click or
 * read objects by their path under UIRoot and check what is shown, which callbacks ran and that
 * Engine.Exceptions stayed empty. The asserted paths follow each window's own object layout, so
 * renaming a child of a window breaks these tests.
 */
using System.Collections.Generic;
using KBEngine;
using UI.Controller;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestScene;

/// <summary>The window framework: UIManager, the message box (job 29), the reward window (job 28), window order (job 38).</summary>
public class UITests
{
    /// <summary>The objects StartSceneSetting makes that windows need, and a KBEngine app with no player yet.</summary>
    static void Scene()
    {
        // This comes first because it points FISHTANK_DATA at a fresh temporary folder and calls
        // Engine.Reset before any object below is built.
        TestScene.NewDataFolder();
        new GameObject("Singleton");
        // Windows are parented here, which is why every window path in these tests begins with
        // UIRoot/.
        UIManager.uiRoot = new GameObject("UIRoot");
        new KBEngineApp();
    }

    [Fact]
    public void WindowsOpenUnderUIRootAndCloseThroughUIManager()
    {
        Scene();
        ControllerBase ctrl = UIManager.GetWinController("SettingWin");
        UIManager.CreateWin("SettingWin", false);
        GameObject win = ctrl.winObject;
        // Opening a window that is already open keeps the existing object, as the next asserts
        // check, rather than building a second copy.
        UIManager.CreateWin("SettingWin", false);
        Engine.Step();

        Assert.Same(win, ctrl.winObject);
        Assert.Same(win, Engine.FindPath("UIRoot/SettingWin"));
        Assert.True(Engine.FindPath("UIRoot/SettingWin/Container/bg1/check").activeSelf);

        Engine.Click("UIRoot/SettingWin/Container/closebtn");
        Assert.Null(Engine.FindPath("UIRoot/SettingWin"));
        // Closing destroys the window's object but keeps its controller registered under the name.
        // A name that was never opened gives null.
        Assert.Same(ctrl, UIManager.GetWinController("SettingWin"));
        Assert.Null(UIManager.GetWinController("LoginWin"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MessageBoxShowsItsContentAndRunsTheChosenCallback()
    {
        Scene();
        List<object> confirmed = new List<object>(), cancelled = new List<object>();
        // Each button hands its own value to its own callback: 1 to the confirm list and 2 to the
        // cancel list.
        Helper.ShowMessageBox("title", "钻石不足", 1, confirmed.Add, 2, cancelled.Add);
        Engine.Step();
        Assert.Equal("钻石不足", Text("UIRoot/TwoSelectWin/Container/panelbg/Content"));

        // getbtn is the confirm button. It runs only the confirm callback and then closes the box.
        Engine.Click("UIRoot/TwoSelectWin/Container/panelbg/getbtn");
        Assert.Equal(new object[] { 1 }, confirmed);
        Assert.Empty(cancelled);
        Assert.Null(Engine.FindPath("UIRoot/TwoSelectWin"));

        // The lists carry over from the first box, so the Single check below shows that cancelling
        // does not run the confirm callback again.
        Helper.ShowMessageBox("", "again", 3, confirmed.Add, 4, cancelled.Add);
        Engine.Step();
        Engine.Click("UIRoot/TwoSelectWin/Container/panelbg/cancel");
        Assert.Equal(new object[] { 4 }, cancelled);
        Assert.Single(confirmed);
        Assert.Null(Engine.FindPath("UIRoot/TwoSelectWin"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RewardWindowShowsTheLatestReward()
    {
        Scene();
        Helper.ShowRewardFishWin(5);
        Engine.Step();
        Assert.Equal("FishIcon/5", Engine.FindPath("UIRoot/RewardWin/Container/icon").GetComponent<Image>().sprite.name);
        Assert.False(Engine.FindPath("UIRoot/RewardWin/Container/dimondicon").activeSelf);

        // A second reward while the window is open shows in a fresh window.
        Helper.ShowRewardDimondWin(10);
        Engine.Step();
        Assert.Equal("x10", Text("UIRoot/RewardWin/Container/dimondicon/Text"));
        // Only the element for the latest reward stays active. Fish 5 shows sprite FishIcon/5,
        // diamond 10 shows the text x10, and weapon 3 below shows sprite weapon/a3.
        Assert.False(Engine.FindPath("UIRoot/RewardWin/Container/icon").activeSelf);

        Helper.ShowRewardWeaponWin(3);
        Engine.Step();
        Assert.Equal("weapon/a3", Engine.FindPath("UIRoot/RewardWin/Container/weapon").GetComponent<Image>().sprite.name);

        Engine.Click("UIRoot/RewardWin/Container/btn");
        Assert.Null(Engine.FindPath("UIRoot/RewardWin"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WindowOrderFollowsTheLayerAndSortingOffsetsFollowTheWindow()
    {
        Scene();
        UIManager.CreateWin("UIMaskWin");
        UIManager.CreateWin("SettingWin", false);
        Helper.ShowMessageBox("", "?");
        Engine.Step();

        int Order(string name) => UIManager.GetWinController(name).winObject.GetComponent<Canvas>().sortingOrder;
        Assert.True(Order("TwoSelectWin") > Order("SettingWin"));
        Assert.True(Order("UIMaskWin") > Order("TwoSelectWin"));
        Transform root = UIManager.uiRoot.transform;
        // UIMaskWin was opened first but ends last among UIRoot's children, so the sibling order
        // follows the sorting order, not the order of creation.
        Assert.Equal(new[] { "SettingWin", "TwoSelectWin", "UIMaskWin" }, new[] { root.GetChild(0).name, root.GetChild(1).name, root.GetChild(2).name });

        // A canvas inside the window keeps its offset above the window's order when the order changes.
        ControllerBase ctrl = UIManager.GetWinController("SettingWin");
        GameObject part = ctrl.winObject.transform.Find("Container/bg1").gameObject;
        Canvas partCanvas = part.AddComponent<Canvas>();
        // Level.Up puts the inner canvas one above the window's order, as the next assert shows.
        part.AddComponent<SortingOrderMono>().offset = SortingOrderMono.Level.Up;
        Engine.Step();
        Assert.Equal(Order("SettingWin") + 1, partCanvas.sortingOrder);

        ctrl.winObject.GetComponent<Canvas>().sortingOrder = 500;
        // Setting the window's order by hand does not move the inner canvas until
        // ChangeWindowDepth reapplies the offset, which gives 500 + 1 = 501.
        ctrl.ChangeWindowDepth();
        Assert.Equal(501, partCanvas.sortingOrder);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ButtonListenerTellsAShortPressFromALongOne()
    {
        Scene();
        ButtonListener button = new GameObject("btn").AddComponent<ButtonListener>();
        List<string> got = new List<string>();
        button.onPress = (go, i, s) => got.Add("press");
        button.onLongPressed = (go, i, s) => got.Add("long");
        Engine.Step();

        // A click counts as a short press. The hold of 0.6 seconds after it must add only "long",
        // so a long press must not also fire onPress.
        Engine.Click("btn");
        PointerEventData data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
        button.OnPointerDown(data);
        Engine.Run(0.6f);
        button.OnPointerUp(data);
        Assert.Equal(new[] { "press", "long" }, got);
    }
}
