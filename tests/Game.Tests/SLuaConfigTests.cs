/*
 * Reads the game's config tables through SluaConfigMgr and runs Lua through SLua. The tests cover
 * single values by table, key and field, whole tables as rows, agreement between the shop table
 * and the property tables, a per-frame Lua component, and an enum reached from a script. The
 * constructor gives each test a fresh data folder and a GameObject named Singleton, since xUnit
 * builds a new instance for every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SLua;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

// Jobs 35 and 36 and the config reads: SluaConfigMgr and the tables over the SLua stand-in.
public class SLuaConfigTests
{
    public SLuaConfigTests()
    {
        TestScene.NewDataFolder();
        new GameObject("Singleton");
    }

    [Fact]
    public void ValueByTableKeyAndField()
    {
        Assert.Equal("9", SluaConfigMgr.Instance().GetLuaTableValue("ShopFishConfig", "29", "fishdetailtype"));
        // The Utils.Singleton accessor returns lookups just as SluaConfigMgr.Instance() does.
        Assert.Equal("50", Utils.Singleton<SluaConfigMgr>.Instance().GetLuaTableValue("BossPropConfig", "16", "base_attack"));
        // An empty key yields null, not an exception.
        Assert.Null(SluaConfigMgr.Instance().GetLuaTableValue("ShopFishConfig", "", "fishname"));
    }

    [Fact]
    public void ProvinceRowsAreKeysOneTo37()
    {
        var rows = SluaConfigMgr.Instance().GetTableConfigTotalRow("ProvinceConfig");
        // The keys, parsed and sorted, must be exactly 1 to 37, with no gap and no duplicate.
        Assert.Equal(Enumerable.Range(1, 37), rows.Select(r => int.Parse((string)r["key"])).OrderBy(k => k));
        Assert.All(rows, r => Assert.IsType<string>(r["name"]));
    }

    [Fact]
    public void EveryShopFishHasItsPropRowWithPositiveIntervals()
    {
        // Indexed by fishdetailtype minus 1. Types 1 to 4 have fishtype "1" and types 5 to 8 have
        // "2"; type 9 maps to null, so its rows skip the property lookups.
        string[] tables = { "GoldFishPropConfig", "MeatFishPropConfig", "TransFishPropConfig", "FoodFishPropConfig", "AttackPetPropConfig",
            "BirthPetPropConfig", "CreateFoodPetPropConfig", "CreateMoneyPetPropConfig", null };
        var cfg = SluaConfigMgr.Instance();
        foreach (LuaTable row in cfg.GetTableConfigTotalRow("ShopFishConfig"))
        {
            string id = (string)row["id"], table = tables[int.Parse((string)row["fishdetailtype"]) - 1];
            Assert.Equal(int.Parse((string)row["fishdetailtype"]) < 5 ? "1" : "2", row["fishtype"]);
            // The value is parsed only so that a non-integer birth price fails the test.
            int.Parse((string)row["birthprice"]);
            if (table == null) continue;
            // Food-fish rows have no base_time, so their presence is checked through
            // base_meatAddHealth.
            string field = table == "FoodFishPropConfig" ? "base_meatAddHealth" : "base_time";
            Assert.NotNull(cfg.GetLuaTableValue(table, id, field));
            if (cfg.GetLuaTableValue(table, id, "base_producetime") is string produce)
                Assert.True(int.Parse(produce) - 10 * int.Parse((string)cfg.GetLuaTableValue(table, id, "grow_producetime")) > 0, id);
        }
    }

    [Fact]
    public void CircleUpdateRunsOncePerFrame()
    {
        Circle circle = new GameObject("Circle").AddComponent<Circle>();
        for (int i = 0; i < 3; i++) Engine.Step();
        // The script's private self table is read by reflection; after three frames its frame
        // counter is 3, and Lua numbers come back as double.
        var self = (LuaTable)typeof(Circle).GetField("self", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(circle);
        Assert.Equal(3.0, self["frame"]);
    }

    [Fact]
    public void ColorWriteMaskIsVisibleToScripts()
    {
        string root = Resources.Root;
        // A temporary resource root holds the test script, and the finally block restores the old
        // root for the other tests.
        Resources.Root = Directory.CreateTempSubdirectory().FullName;
        try
        {
            File.WriteAllText(Path.Combine(Resources.Root, "mask.lua"), "return UnityEngine.Rendering.ColorWriteMask.Red");
            LuaSvr svr = new LuaSvr();
            svr.init(null, () => { });
            // The enum value reaches C# as a Lua number, so it is compared as the double of its
            // int value.
            Assert.Equal((double)(int)ColorWriteMask.Red, svr.start("mask"));
        }
        finally
        {
            Resources.Root = root;
        }
    }
}
