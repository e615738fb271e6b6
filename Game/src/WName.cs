/// <summary>
/// Window names, as keyed in ControllerMapping.
/// </summary>
public static class WName
{
    /// <summary>
    /// Each value must equal its ControllerMapping key. UIManager looks windows up by this string
    /// and, for an unknown name, logs an error and opens nothing.
    /// </summary>
    public const string MainWin = "MainWin";
    public const string RegisterWin = "RegisterWin";
    public const string FishShopWin = "FishShopWin";
    public const string PetShopWin = "PetShopWin";
    public const string FishSelectWin = "FishSelectWin";
    public const string PetSelectWin = "PetSelectWin";
    public const string RankWin = "RankWin";
    public const string ChatWin = "ChatWin";
    public const string BulletScreenWin = "BulletScreenWin";
    public const string DailyCheckInWin = "DailyCheckInWin";
    public const string ProvinceRankWin = "ProvinceRankWin";
    public const string FishMgrWin = "FishMgrWin";
    public const string MachineWin = "MachineWin";
    public const string PlayerInfoWin = "PlayerInfoWin";
    public const string SettingWin = "SettingWin";
    public const string FoodSelectWin = "FoodSelectWin";
    /// <summary>
    /// CreateWin also names the window's copied object after this string, so it is the name the
    /// window object carries in the hierarchy.
    /// </summary>
    public const string TwoSelectWin = "TwoSelectWin";
    public const string RewardWin = "RewardWin";
    public const string DonateWin = "DonateWin";
    public const string ChangeNameWin = "ChangeNameWin";
    public const string UIMaskWin = "UIMaskWin";
}
