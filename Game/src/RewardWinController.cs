/*
 * Holds what the next RewardWin should show. Each Show method sets rewardType and its one value,
 * then creates the window, which reads them at Start. Values for other types stay from earlier
 * calls and are ignored, because rewardType decides which one is used.
 */
using UI.Controller;

public class RewardWinController : WinController {

    public int diamondNum;
    public int foodIdx;
    public int weaponIdx;
    public int rewardType = 1;
    public int fishId = 1;

    /// <summary>
    /// 构造方法，做一些初始化的工作
    /// </summary>
    /// <param name="uiName"></param>
    public RewardWinController(string uiName) : base(uiName){   }

    public void ShowFishReward(int Id)
    {
        rewardType = 1;
        fishId = Id;
        UIManager.CreateWin("RewardWin");
    }
    public void ShowDimondReward(int amount)
    {
        rewardType = 2;
        diamondNum = amount;
        UIManager.CreateWin("RewardWin");
    }
    public void ShowFoodReward(int idx)
    {
        rewardType = 3;
        foodIdx = idx;
        UIManager.CreateWin("RewardWin");
    }

    public void ShowWeaponReward(int idx)
    {
        rewardType = 4;
        weaponIdx = idx;
        UIManager.CreateWin("RewardWin");
    }
}
