/*
 * Checks the timer helpers built on DOTween and the saving of fish and pet living times, with each
 * test starting from a fresh data folder.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class HelperTests
{
    [Fact]
    public void DoTweenTimerCompletesOnceAfterItsDuration()
    {
        TestScene.NewDataFolder();
        var got = new List<object>();
        Helper.DoTweenTimer(1f, "box", o => got.Add(o));
        Engine.Run(0.9f);
        Assert.Empty(got);
        // Two more seconds cover two further durations, yet the list still holds one call, so this
        // timer fires once and stops.
        Engine.Run(2f);
        Assert.Equal(new object[] { "box" }, got);
    }

    [Fact]
    public void RepeatTimerCallsBackEveryCycleUntilKilled()
    {
        TestScene.NewDataFolder();
        int calls = 0;
        Tweener timer = Helper.RepeatTimer(1f, null, o => calls++);
        // In 3.5 s the cycles end at 1, 2 and 3 s, which gives three calls; after Kill, three more
        // seconds add none.
        Engine.Run(3.5f);
        Assert.Equal(3, calls);
        timer.Kill();
        Engine.Run(3f);
        Assert.Equal(3, calls);
    }

    [Fact]
    public void RepeatTimerCountDownCallsBackItsCountOfTimes()
    {
        TestScene.NewDataFolder();
        var loops = new List<int>();
        Tweener timer = null;
        // The lambda captures the variable `timer`, which is assigned before any callback can run,
        // so each call reads the loop count of its own timer. Four loops of 0.5 s end by 2 s, so
        // the 5 s run also shows that the calls stop at four.
        timer = Helper.RepeatTimerCountDown(0.5f, 4, null, o => loops.Add(timer.CompletedLoops()));
        Engine.Run(5f);
        Assert.Equal(new[] { 1, 2, 3, 4 }, loops);
    }

    [Fact]
    public void LivingTimesSaveThroughPlayerPrefsWithoutUuidZeroFish()
    {
        TestScene.NewDataFolder();
        var fishes = new List<FishBaseEntity> { new GoldFishEntity(null), new GoldFishEntity(null) };
        fishes[0].uuid = 7; fishes[0].livingTime.Num = 90;
        // A fish with uuid 0 is left out of the save: only the fish with uuid 7 and the pet are
        // stored, and uuid 0 reads back as 0.
        fishes[1].uuid = 0; fishes[1].livingTime.Num = 30;
        var pets = new List<PetBaseEntity> { new PickUpPetEntity(null) };
        pets[0].uuid = 9; pets[0].livingTime.Num = 600;
        Assert.Null(Helper.GetLocalFishData());

        Helper.ConvertJsonToSave(fishes, pets);
        // The reset comes between saving and reading, so the values read back must have outlasted
        // it.
        Engine.Reset();
        LiveTimeDic saved = Helper.GetLocalFishData();

        Assert.Equal(2, saved.kvplist.Count);
        Assert.Equal(90u, Helper.GetFishLivingTime(saved, 7));
        Assert.Equal(600u, Helper.GetFishLivingTime(saved, 9));
        Assert.Equal(0u, Helper.GetFishLivingTime(saved, 0));
        Assert.Equal(0u, Helper.GetFishLivingTime(null, 7));
    }
}
