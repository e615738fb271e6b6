/*
 * Three lazily built lookup tables keyed by window name: the controller class for each window, its
 * UILevel, and the class holding its window logic. Each getter fills its dictionary on the first
 * call and returns that same instance on every later call, so any entry a caller adds is seen by
 * all later callers. The three tables list the same 21 names in the same order. A name missing
 * from GetELevel makes the WinController constructor throw KeyNotFoundException, because it
 * indexes that table directly.
 */
using UI.Controller;
using System;
using System.Collections.Generic;
/// <summary>
/// 此文件由工具自动生成
/// </summary>
public static class ControllerMapping
{
    /// <summary>
    /// Null until the first GetMap call; after that it is built once and reused for as long as the
    /// static field lives.
    /// </summary>
    static Dictionary<string, Type> MAP;
    public static Dictionary<string, Type> GetMap()
    {
        // The null check is the only guard. Dictionary.Add throws ArgumentException on a repeated
        // key, so a duplicated name here fails on the first call rather than overwriting.
        if (MAP == null)
        {
            MAP = new Dictionary<string, Type>();
            // The key is the window name and the value is the controller class. For example,
            // "UIMaskWin" maps to UIMaskWinController, whose constructor passes the same name on
            // to WinController.
            MAP.Add("MainWin", typeof(MainWinController));
            MAP.Add("RegisterWin", typeof(RegisterWinController));
            MAP.Add("FishShopWin", typeof(FishShopWinController));
            MAP.Add("PetShopWin", typeof(PetShopWinController));
            MAP.Add("FishSelectWin", typeof(FishSelectWinController));
            MAP.Add("PetSelectWin", typeof(PetSelectWinController));
            MAP.Add("RankWin", typeof(RankWinController));
            MAP.Add("ChatWin", typeof(ChatWinController));
            MAP.Add("BulletScreenWin", typeof(BulletScreenWinController));
            MAP.Add("DailyCheckInWin", typeof(DailyCheckInWinController));
            MAP.Add("ProvinceRankWin", typeof(ProvinceRankWinController));
            MAP.Add("FishMgrWin", typeof(FishMgrWinController));
            MAP.Add("MachineWin", typeof(MachineWinController));
            MAP.Add("PlayerInfoWin", typeof(PlayerInfoWinController));
            MAP.Add("SettingWin", typeof(SettingWinController));
            MAP.Add("FoodSelectWin", typeof(FoodSelectWinController));
            MAP.Add("TwoSelectWin", typeof(TwoSelectWinController));
            MAP.Add("RewardWin", typeof(RewardWinController));
            MAP.Add("DonateWin", typeof(DonateWinController));
            MAP.Add("ChangeNameWin", typeof(ChangeNameWinController));
            MAP.Add("UIMaskWin", typeof(UIMaskWinController));
            return MAP;
        }
        else
        {
            return MAP;
        }
    }
    /// <summary>
    /// Level per window name, read by the WinController constructor through GetELevel()[uiName].
    /// </summary>
    static Dictionary<string, UILevel> ELevel;
    public static Dictionary<string, UILevel> GetELevel()
    {
        if (ELevel == null)
        {
            ELevel = new Dictionary<string, UILevel>();
            ELevel.Add("MainWin", UILevel.NORMAL);
            ELevel.Add("RegisterWin", UILevel.NORMAL);
            ELevel.Add("FishShopWin", UILevel.NORMAL);
            ELevel.Add("PetShopWin", UILevel.NORMAL);
            ELevel.Add("FishSelectWin", UILevel.NORMAL);
            ELevel.Add("PetSelectWin", UILevel.NORMAL);
            ELevel.Add("RankWin", UILevel.NORMAL);
            ELevel.Add("ChatWin", UILevel.NORMAL);
            // Only two entries differ from NORMAL: BulletScreenWin uses HIGHT and UIMaskWin uses
            // TOP_TOP.
            ELevel.Add("BulletScreenWin", UILevel.HIGHT);
            ELevel.Add("DailyCheckInWin", UILevel.NORMAL);
            ELevel.Add("ProvinceRankWin", UILevel.NORMAL);
            ELevel.Add("FishMgrWin", UILevel.NORMAL);
            ELevel.Add("MachineWin", UILevel.NORMAL);
            ELevel.Add("PlayerInfoWin", UILevel.NORMAL);
            ELevel.Add("SettingWin", UILevel.NORMAL);
            ELevel.Add("FoodSelectWin", UILevel.NORMAL);
            ELevel.Add("TwoSelectWin", UILevel.NORMAL);
            ELevel.Add("RewardWin", UILevel.NORMAL);
            ELevel.Add("DonateWin", UILevel.NORMAL);
            ELevel.Add("ChangeNameWin", UILevel.NORMAL);
            ELevel.Add("UIMaskWin", UILevel.TOP_TOP);
            return ELevel;
        }
        else
        {
            return ELevel;
        }
    }
    /// <summary>
    /// Window-logic class per name; for "UIMaskWin" this is the UIMaskWin class, a plain
    /// WinMonoBase rather than a MonoBehaviour.
    /// </summary>
    static Dictionary<string, Type> WinMonos;
    public static Dictionary<string, Type> GetWinMono()
    {
        if (WinMonos == null)
        {
            WinMonos = new Dictionary<string, Type>();
            WinMonos.Add("MainWin", typeof(MainWin));
            WinMonos.Add("RegisterWin", typeof(RegisterWin));
            WinMonos.Add("FishShopWin", typeof(FishShopWin));
            WinMonos.Add("PetShopWin", typeof(PetShopWin));
            WinMonos.Add("FishSelectWin", typeof(FishSelectWin));
            WinMonos.Add("PetSelectWin", typeof(PetSelectWin));
            WinMonos.Add("RankWin", typeof(RankWin));
            WinMonos.Add("ChatWin", typeof(ChatWin));
            WinMonos.Add("BulletScreenWin", typeof(BulletScreenWin));
            WinMonos.Add("DailyCheckInWin", typeof(DailyCheckInWin));
            WinMonos.Add("ProvinceRankWin", typeof(ProvinceRankWin));
            WinMonos.Add("FishMgrWin", typeof(FishMgrWin));
            WinMonos.Add("MachineWin", typeof(MachineWin));
            WinMonos.Add("PlayerInfoWin", typeof(PlayerInfoWin));
            WinMonos.Add("SettingWin", typeof(SettingWin));
            WinMonos.Add("FoodSelectWin", typeof(FoodSelectWin));
            WinMonos.Add("TwoSelectWin", typeof(TwoSelectWin));
            WinMonos.Add("RewardWin", typeof(RewardWin));
            WinMonos.Add("DonateWin", typeof(DonateWin));
            WinMonos.Add("ChangeNameWin", typeof(ChangeNameWin));
            WinMonos.Add("UIMaskWin", typeof(UIMaskWin));
            return WinMonos;
        }
        else
        {
            return WinMonos;
        }
    }
}
