/*
 * Client-side player entity that receives server callbacks, keeps the player's values in Safe*
 * wrappers and passes updates on to the UI. The constructor looks up each window controller once.
 * Later handlers either forward data to those controllers, skipping any that are null, or store
 * the data and fire a named KBEngine event such as UpdateCoinText for the windows. Unlock strings,
 * rank positions, province data and the rank/chat switches are kept as fields for other code to
 * read.
 */
using System; 
using UnityEngine; 
using KBEngine;

namespace KBEngine
{
    public class Avatar : AvatarBase
    {
        private int serverTime;
        public delegate void receiveTimeCB(int time);
        public receiveTimeCB recTimeCb;
        public string fishUnlockStr;
        public string petUnlockStr;
        public string foodUnlockStr;
        /// <summary>
        /// Starts at 1; SC_sendMyPlayerData and SC_UnlockGunUpdate overwrite it.
        /// </summary>
        public SafeInt gunLevel = new SafeInt(1);


        public FishShopWinController fishShopController;
        public PetShopWinController petShopController;
        public RankWinController rankController;
        public ChatWinController chatController;
        public DailyCheckInWinController dailyCheckInController;
        public MainWinController mainController;
        public FoodSelectWinController foodSelectController;
   

        //排行榜
        public SafeInt myCoinRank = new SafeInt(0);
        public SafeInt myDimondRank = new SafeInt(0);
        public SafeInt myLvRank = new SafeInt(0);



        public string myName;
        public SafeULong myCoin = new SafeULong(0);
        public SafeUInt myDimond = new SafeUInt(0);
        public SafeInt myLv = new SafeInt(0);

        public SafeUInt dbid = new SafeUInt(0);

        public SafeUInt livetime = new SafeUInt(0);

        public KBEngine.PROVINCEDATA_LIST provinceList;
        /// <summary>
        /// Fish and pet caps are derived from the player's level in SC_sendMyPlayerData.
        /// </summary>
        public SafeUInt fishUplimit = new SafeUInt(0);
        public SafeUInt petUplimit = new SafeUInt(0);

        public SafeInt myHeadId = new SafeInt(0);

        public SafeInt myUnlockAutoFeed = new SafeInt(0);
        public SafeInt myUnlockAutoPickup = new SafeInt(0);
        /// <summary>
        /// Both start open; SC_reqOpenClose changes them.
        /// </summary>
        public bool isRankOpen = true;
      public bool isChatOpen = true;
      public Avatar()
        {
            // Controllers are fetched once here. The casts use as, so any controller that is
            // missing or of another type stays null, and the handlers below skip it.
            mainController = UI.Controller.UIManager.GetWinController(WName.MainWin) as MainWinController;
            fishShopController = UI.Controller.UIManager.GetWinController(WName.FishShopWin) as FishShopWinController;
            petShopController = UI.Controller.UIManager.GetWinController(WName.PetShopWin) as PetShopWinController;
            rankController = UI.Controller.UIManager.GetWinController(WName.RankWin) as RankWinController;
            chatController = UI.Controller.UIManager.GetWinController(WName.ChatWin) as ChatWinController;
            dailyCheckInController = UI.Controller.UIManager.GetWinController(WName.DailyCheckInWin) as DailyCheckInWinController;
            foodSelectController = UI.Controller.UIManager.GetWinController(WName.FoodSelectWin) as FoodSelectWinController;
        }

        /// <summary>
        /// 当前在线人数
        /// </summary>
        public override void SC_CurOnlineNum(UInt32 arg1)
        {
        }

        public override void SC_sendCSJVedioRewardTime(UInt32 arg1)
        {
            // The unsigned count is cast to int, so values above int.MaxValue would become
            // negative.
            Utils.Singleton<ADSDK>.Instance().InitCSJVideoLeftTime((int)arg1);
        }

        public override void SC_sendGDTVedioRewardTime(UInt32 arg1)
        {
            Utils.Singleton<ADSDK>.Instance().InitGDTVideoLeftTime((int)arg1);
        }

        //排行榜
        public override void SC_sendRankList(KBEngine.RANKDATA_LIST arg1, UInt16 arg2, UInt16 arg3, Byte arg4) 
        {
            if (rankController != null)
            {
                rankController.SC_sendRankList(arg1, arg2, arg3, arg4);
            }
        }
        public override void onTalk(string content) 
        {

        }
        public override void SC_UnlockFishUpdate(string arg1)
        {
            // Stored before forwarding, so the string is kept even when the fish shop controller
            // is absent.
            fishUnlockStr = arg1;
            if (fishShopController != null)
            {
                fishShopController.SC_UnlockFishUpdate(arg1);
            }
            Debug.LogError("SC_UnlockFishUpdate == "+arg1);
        }
        public override void SC_UnlockPetUpdate(string arg1)
        {
            petUnlockStr = arg1;
            if (fishShopController != null)
            {
                fishShopController.SC_UnlockFishUpdate(arg1);
            }
            if (petShopController != null)
            {
                petShopController.SC_UnlockPetUpdate(arg1);
            }
            Debug.LogError("SC_UnlockPetUpdate == " + arg1);
        }
        public override void SC_sendMyRank(ushort arg1, ushort arg2, ushort arg3) 
        {
            myCoinRank.Num = arg1;
            myDimondRank.Num = arg2;
            myLvRank.Num = arg3;
            Debug.LogError("我的金币榜:" + arg1 + " 我的钻石榜:" + arg2 + " 我的等级榜:" + arg3);
        }
        /// <summary>
        /// Full player snapshot: copies every value into its wrapper, derives the stock caps from
        /// the level, and fires the coin, diamond and head events so the display refreshes.
        /// </summary>
        public override void SC_sendMyPlayerData(string name, UInt32 id , UInt64 coin ,UInt32 dimond, UInt16 lv ,UInt32 livetime,UInt16 gunlv, byte headid, byte unlockAutoFeed, byte unlockAutoPickup) 
        {
            this.myName = name;
            this.myCoin.Num = coin;
            this.myDimond.Num = dimond;
            this.myLv.Num = lv;
            this.dbid.Num = id;
            this.livetime.Num = livetime;
            // The fish cap is floor(sqrt(lv) * 15), and the pet cap is the floor of one tenth of
            // the unrounded fish value. For lv = 10, sqrt is about 3.162, giving 47 fish and
            // floor(4.743) = 4 pets; lv = 0 gives 0 for both.
            float floatfishlimit = Mathf.Sqrt(lv) * 15f;
            float floatpetlimit = floatfishlimit / 10.0f;
            fishUplimit.Num = (uint)Mathf.FloorToInt(floatfishlimit);
            petUplimit.Num = (uint)Mathf.FloorToInt(floatpetlimit);
            myHeadId.Num = headid;
            gunLevel.Num = gunlv;
            myUnlockAutoFeed.Num = unlockAutoFeed;
            myUnlockAutoPickup.Num = unlockAutoPickup;
            Debug.LogError("mylevel == "+lv);
            KBEngine.Event.fireOut("UpdateCoinText", coin.ToString());
            KBEngine.Event.fireOut("UpdateDimondText", dimond.ToString());
            KBEngine.Event.fireOut("UpdatePlayerHead");
        }
        /// <summary>
        /// Chat entries go only to the chat controller, when one was found in the constructor.
        /// </summary>
        public override void SC_sendTalkResponse(KBEngine.TALK_INFO arg1) 
        {
            if (chatController != null)
            {
                chatController.SC_sendTalkResponse(arg1);
            }
        }

        //签到
        public override void SC_sendDailyCheckInInfo(Byte arg1, Byte arg2, Byte arg3) 
        {
            if (dailyCheckInController != null)
            {
                dailyCheckInController.SC_sendDailyCheckInInfo(arg1, arg2, arg3);
            }
        }
        public override void SC_sendDailyUpdateStatus(Byte arg1) 
        {
            if(dailyCheckInController != null)
            {
                dailyCheckInController.SC_sendDailyUpdateStatus(arg1);
            }
        }

        public override void SC_sendReward(Byte arg1, Byte arg2, UInt32 arg3) 
        {
        }

        /// <summary>
        /// The province list is only stored; nothing is fired.
        /// </summary>
        public override void SC_sendProvinceInfo(KBEngine.PROVINCEDATA_LIST arg1) 
        {
            provinceList = arg1;
        }
        public override void SC_sendHeartBeatTime(Int32 arg1) 
        {
           Utils.Singleton<HeartBeat>.Instance().OnHeatBeat(arg1);
        }
        /// <summary>
        /// The coin total is replaced with the server value, then UpdateCoinText receives it as a
        /// string.
        /// </summary>
        public override void SC_reqUpdateCoin(UInt64 arg1) 
        {
            myCoin.Num = arg1;
            KBEngine.Event.fireOut("UpdateCoinText", myCoin.Num.ToString());
        }

        public override void SC_sendFishes(KBEngine.FISH_DATA_LIST arg1) 
        {
            Debug.LogError("SC_sendFishes");
            if(mainController != null)
            {
                mainController.SC_sendFishes(arg1);
            }

        }

        public override void SC_UnlockFoodUpdate(string arg1) 
        {
            foodUnlockStr = arg1;
            if (foodSelectController != null)
            {
                foodSelectController.SC_UnlockFoodUpdate(arg1);
            }
        }
        /// <summary>
        /// Stored first, then forwarded to the main window if it is present.
        /// </summary>
        public override void SC_UnlockGunUpdate(ushort arg1) 
        {
            gunLevel.Num = arg1;
            Debug.LogError("gunLevel.Num == "+ gunLevel.Num);
            if(mainController != null)
            {
                mainController.SC_UnlockGunUpdate(arg1);
            }

        }
        public override void SC_reqUpdateDimond(Int32 arg1) 
        {
            // In C#'s default unchecked context a negative Int32 wraps on this cast, so -1 would
            // store 4294967295.
            myDimond.Num = (UInt32)arg1;
            KBEngine.Event.fireOut("UpdateDimondText", myDimond.Num.ToString());
        }
        /// <summary>
        /// UpdatePlayerHead is fired with no payload; the new id is only available from this
        /// entity.
        /// </summary>
        public override void SC_UpdatePlayerHeadId(byte arg1) 
        {
            myHeadId.Num = arg1;
            KBEngine.Event.fireOut("UpdatePlayerHead");
        }

        public override void SC_sendUnlockAutoFeed(byte arg1) 
        {
            myUnlockAutoFeed.Num = arg1;
            KBEngine.Event.fireOut("UnlockAutoFeed");
        }
        public override void SC_sendUnlockAutoPickUp(byte arg1) 
        {
            myUnlockAutoPickup.Num = arg1;
            KBEngine.Event.fireOut("UnlockAutoPickUp");
        }
        /// <summary>
        /// The server text is shown as it is, in a message box with an empty title.
        /// </summary>
        public override void SC_sendWarning(string arg1) 
        {
            Helper.ShowMessageBox("",arg1);
        }

        /// <summary>
        /// Only the name is stored; the province byte in arg2 is not used here.
        /// </summary>
        public override void SC_reqUpdateBasicInfo(string arg1, byte arg2)
        {
            this.myName = arg1;
            KBEngine.Event.fireOut("UpdatePlayerName");
        }

        // 打开/关闭 排行榜和聊天 byte-1开启排行榜和聊天
        public override void SC_reqOpenClose(byte arg1)
        {
            // 1 opens both, 2 closes both, 3 opens the rank only, 4 opens the chat only; any other
            // value leaves both flags unchanged but still fires UpdateQudao.
            if(arg1 == 1)
            {
                isRankOpen = true;
                isChatOpen = true;
            }
            else if(arg1 == 2)
            {
                isRankOpen = false;
                isChatOpen = false;
            }
            else if(arg1 == 3)
            {
                isRankOpen = true;
                isChatOpen = false;
            }
            else if (arg1 == 4)
            {
                isRankOpen = false;
                isChatOpen = true;
            }
            KBEngine.Event.fireOut("UpdateQudao");
        }

}
    
}
