// Stand-in for the game server (the KBEngine server side of the fish tank), in process. It is reached
// only through the KBEngine stand-in's transport: it decodes each client call through EntityDef
// (KBEngineApp.decodeCall) and answers with server-to-client calls that KBEngineApp.callEntity encodes
// for the entity's onRemoteMethodCall. Answers are queued and delivered by a frame updater, never
// inside the client's call, as a network would. While a player is logged in, each second of game time
// adds one to the player's and the player's fish's livetime (the level follows it); the latest chat lines
// and each player's reward videos left today are kept too, and all of it is sent at login. Players are
// kept in GameServer.json in the data folder (Application.persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using KBEngine;
using SLua;
using UnityEngine;

namespace GameServer
{
    public class FishRecord
    {
        public uint uuid;
        public ushort fishid;
        public uint livetime;
    }

    /// <summary>A player as the server stores it; the starting values are those of a new player.</summary>
    public class Player
    {
        public string account = "";
        public uint dbid;
        public string name = "";
        public uint province;
        public ulong coin = 1000;
        public uint dimond = 500;
        public ushort lv = 1;
        public uint livetime;
        public ushort gunLevel = 1;
        public byte headId = 1;
        // The client tests an unlock with Contains(id); fish 3 and pet 29 are the top bar's defaults.
        public string fishUnlock = "3";
        public string petUnlock = "29";
        public string foodUnlock = "1";
        public byte autoFeed;
        public byte autoPickup;
        public byte signInDays;
        public byte signInRounds;
        public string lastSignIn = "";
        public string videoDay = "";
        public uint csjVideosLeft;
        public uint gdtVideosLeft;
        public List<FishRecord> fishes = new List<FishRecord>();
    }

    public class ServerState
    {
        public List<Player> players = new List<Player>();
        /// <summary>SC_reqOpenClose: 1 rank and chat open, 2 both closed, 3 rank only, 4 chat only.</summary>
        public byte openClose = 1;
        /// <summary>The latest chat lines, oldest first.</summary>
        public List<TALK_INFO> talks = new List<TALK_INFO>();
    }

    public class Server : IKBTransport
    {
        const uint SecondsPerLevel = 8640;
        const int KeptTalks = 20;
        /// <summary>Reward videos a player may watch on a new day, per network.</summary>
        const uint VideosPerDay = 5;
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public ServerState state;
        Queue<Action> answers = new Queue<Action>();
        int lastEntityId;
        int accountId;
        int avatarId;
        string account;
        Player me;
        float nextSecond;

        public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "GameServer.json"); } }

        /// <summary>Reads the players from the data folder and delivers its answers from the frame loop.</summary>
        public Server()
        {
            state = File.Exists(FilePath) ? JsonSerializer.Deserialize<ServerState>(File.ReadAllText(FilePath), json) : new ServerState();
            Engine.AddUpdater(Deliver);
        }

        void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(state, json));
        }

        /// <summary>Runs the answers queued before this call; those they queue wait for the next frame.</summary>
        void Deliver()
        {
            for (; me != null && Time.time >= nextSecond; nextSecond += 1)
            {
                me.livetime++;
                me.lv = (ushort)(1 + me.livetime / SecondsPerLevel);
                foreach (FishRecord f in me.fishes) f.livetime++;
            }
            for (int n = answers.Count; n > 0; n--)
                answers.Dequeue()();
        }

        public void login(string account, string password, byte[] datas)
        {
            answers.Enqueue(() => Login(account));
        }

        public void sendCall(int entityID, byte[] call)
        {
            answers.Enqueue(() => Answer(entityID, call));
        }

        /// <summary>Switches the rank and chat buttons of every client (the operator's setting).</summary>
        public void OpenClose(byte mode)
        {
            state.openClose = mode;
            Save();
            answers.Enqueue(() => { if (me != null) Call("SC_reqOpenClose", mode); });
        }

        KBEngineApp app { get { return KBEngineApp.app; } }

        void Call(string method, params object[] args)
        {
            app.callEntity(avatarId, method, args);
        }

        void Login(string name)
        {
            account = name;
            me = null;
            accountId = ++lastEntityId;
            app.createEntity("Account", accountId, true);
            Player known = state.players.Find(p => p.account == name);
            if (known == null)
                app.callEntity(accountId, "SC_sendIsNew");
            else
                GiveAvatar(known);
        }

        /// <summary>Hands the client from the Account to the player's Avatar and pushes its state.</summary>
        void GiveAvatar(Player p)
        {
            app.destroyEntity(accountId);
            me = p;
            nextSecond = Time.time + 1;
            avatarId = ++lastEntityId;
            app.createEntity("Avatar", avatarId, true);
            Call("SC_sendMyPlayerData", p.name, p.dbid, p.coin, p.dimond, p.lv, p.livetime, p.gunLevel, p.headId, p.autoFeed, p.autoPickup);
            Call("SC_UnlockFishUpdate", p.fishUnlock);
            Call("SC_UnlockPetUpdate", p.petUnlock);
            Call("SC_UnlockFoodUpdate", p.foodUnlock);
            Call("SC_UnlockGunUpdate", p.gunLevel);
            Call("SC_sendProvinceInfo", Provinces());
            FISH_DATA_LIST fishes = new FISH_DATA_LIST();
            foreach (FishRecord f in p.fishes)
                fishes.values.Add(new FISH_DATA { uuid = f.uuid, fishid = f.fishid, livetime = f.livetime });
            Call("SC_sendFishes", fishes);
            Call("SC_sendHeartBeatTime", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            SendMyRank();
            if (state.openClose != 1)
                Call("SC_reqOpenClose", state.openClose);
            if (p.videoDay != Today())
            {
                p.videoDay = Today();
                p.csjVideosLeft = p.gdtVideosLeft = VideosPerDay;
            }
            Call("SC_sendCSJVedioRewardTime", p.csjVideosLeft);
            Call("SC_sendGDTVedioRewardTime", p.gdtVideosLeft);
            foreach (TALK_INFO t in state.talks)
                Call("SC_sendTalkResponse", t);
        }

        /// <summary>One entry per ProvinceConfig row: the coins of its players.</summary>
        PROVINCEDATA_LIST Provinces()
        {
            PROVINCEDATA_LIST list = new PROVINCEDATA_LIST();
            foreach (LuaTable row in SluaConfigMgr.Instance().GetTableConfigTotalRow("ProvinceConfig"))
            {
                byte idx = byte.Parse((string)row["key"]);
                ulong coin = 0;
                foreach (Player p in state.players)
                    if (p.province == idx) coin += p.coin;
                list.values.Add(new PROVINCEDATA { idx = idx, coin = coin });
            }
            list.values.Sort((a, b) => a.idx.CompareTo(b.idx));
            return list;
        }

        /// <summary>Players by coins, diamonds or level (board 1, 2, 3), the first registered first on a tie.</summary>
        List<Player> Board(byte board)
        {
            Func<Player, ulong> key = board == 1 ? (Func<Player, ulong>)(p => p.coin) : board == 2 ? p => p.dimond : p => p.lv;
            return state.players.OrderByDescending(key).ThenBy(p => p.dbid).ToList();
        }

        /// <summary>The player's place on each board, 0 when not in the top 20.</summary>
        void SendMyRank()
        {
            ushort[] ranks = new ushort[3];
            for (byte b = 1; b <= 3; b++)
            {
                int i = Board(b).IndexOf(me);
                ranks[b - 1] = (ushort)(i < 20 ? i + 1 : 0);
            }
            Call("SC_sendMyRank", ranks[0], ranks[1], ranks[2]);
        }

        static string Unlock(string list, ushort id)
        {
            string[] ids = list.Split(',');
            return ids.Contains(id.ToString()) ? list : list + "," + id;
        }

        void Answer(int entityID, byte[] call)
        {
            object[] a;
            Method m = KBEngineApp.decodeCall(entityID == accountId ? "Account" : "Avatar", call, out a);
            Player p = me;
            switch (m.name)
            {
                case "CS_reqCreateAvatar":
                    p = new Player { account = account, dbid = (uint)state.players.Count + 1, name = (string)a[0], province = (uint)a[1] };
                    state.players.Add(p);
                    app.callEntity(accountId, "SC_sendCreateAvatarResult", (byte)1);
                    GiveAvatar(p);
                    break;
                case "CS_reqUpdateCoin":
                    p.coin = (ulong)Math.Max(0, (long)p.coin + (int)a[0]);
                    Call("SC_reqUpdateCoin", p.coin);
                    break;
                case "CS_reqUpdateDimond":
                    p.dimond = (uint)Math.Max(0, (long)p.dimond + (int)a[0]);
                    Call("SC_reqUpdateDimond", (int)p.dimond);
                    break;
                case "CS_UnlockFish":
                    p.fishUnlock = Unlock(p.fishUnlock, (ushort)a[0]);
                    Call("SC_UnlockFishUpdate", p.fishUnlock);
                    break;
                case "CS_UnlockPet":
                    p.petUnlock = Unlock(p.petUnlock, (ushort)a[0]);
                    Call("SC_UnlockPetUpdate", p.petUnlock);
                    break;
                case "CS_UnlockFood":
                    p.foodUnlock = Unlock(p.foodUnlock, (ushort)a[0]);
                    Call("SC_UnlockFoodUpdate", p.foodUnlock);
                    break;
                case "CS_UnlockGun":
                    p.gunLevel = (ushort)a[0];
                    Call("SC_UnlockGunUpdate", p.gunLevel);
                    break;
                case "CS_reqRank":
                    {
                        // TOP20: 5 pages of 4, idx is the place within the page.
                        ushort page = (ushort)a[0];
                        byte board = (byte)a[2];
                        List<Player> top = Board(board).Take(20).ToList();
                        RANKDATA_LIST rows = new RANKDATA_LIST();
                        foreach (Player r in top.Skip((page - 1) * 4).Take(4))
                            rows.values.Add(new RANKDATA { coin = r.coin, dimond = r.dimond, level = r.lv, idx = (byte)(rows.values.Count + 1), headId = r.headId, name = r.name });
                        Call("SC_sendRankList", rows, (ushort)Math.Max(1, (top.Count + 3) / 4), page, board);
                        SendMyRank();
                        break;
                    }
                case "CS_onClientTalk":
                    {
                        // time is the client's key for a message, so each line's is later than every kept one.
                        uint time = Math.Max(state.talks.Count == 0 ? 0 : state.talks[state.talks.Count - 1].time + 1, (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
                        TALK_INFO line = new TALK_INFO { headId = p.headId, lv = (byte)p.lv, flag = p.dbid, time = time, name = p.name, content = (string)a[0] };
                        state.talks.Add(line);
                        if (state.talks.Count > KeptTalks) state.talks.RemoveAt(0);
                        Call("SC_sendTalkResponse", line);
                        break;
                    }
                case "CS_reqGetDailySignInfo":
                    NewSignInRound(p);
                    Call("SC_sendDailyCheckInInfo", p.signInDays, (byte)(p.lastSignIn == Today() ? 1 : 0), p.signInRounds);
                    break;
                case "CS_reqDailySignIn":
                    if (p.lastSignIn != Today())
                    {
                        NewSignInRound(p);
                        p.signInDays++;
                        p.lastSignIn = Today();
                        // The client grants pets and diamonds itself; coin days are the server's.
                        string table = p.signInRounds > 0 ? "SecondDailyCheckInConfig" : "DailyCheckInConfig";
                        SluaConfigMgr cfg = SluaConfigMgr.Instance();
                        if ((string)cfg.GetLuaTableValue(table, p.signInDays.ToString(), "rewardtype") == "3")
                        {
                            p.coin += ulong.Parse((string)cfg.GetLuaTableValue(table, p.signInDays.ToString(), "amount"));
                            Call("SC_reqUpdateCoin", p.coin);
                        }
                    }
                    Call("SC_sendDailyUpdateStatus", (byte)1);
                    break;
                case "CS_changeHead":
                    p.headId = (byte)a[0];
                    Call("SC_UpdatePlayerHeadId", p.headId);
                    break;
                case "CS_reqUpdateBasicInfo":
                    p.name = (string)a[0];
                    p.province = (byte)a[1];
                    Call("SC_reqUpdateBasicInfo", p.name, (byte)a[1]);
                    break;
                case "CS_unlockAutoFeed":
                    p.autoFeed = 1;
                    Call("SC_sendUnlockAutoFeed", (byte)1);
                    break;
                case "CS_unlockAutoPickUp":
                    p.autoPickup = 1;
                    Call("SC_sendUnlockAutoPickUp", (byte)1);
                    break;
                case "CS_DonateMoney":
                    {
                        Player to = state.players.Find(x => x.dbid == (uint)a[0]);
                        uint coin = (uint)a[1], dimond = (uint)a[2];
                        if (to == null || to == p)
                        {
                            Call("SC_sendWarning", "没有这个玩家");
                            break;
                        }
                        if (coin > p.coin || dimond > p.dimond)
                        {
                            Call("SC_sendWarning", "数量不足");
                            break;
                        }
                        p.coin -= coin;
                        p.dimond -= dimond;
                        to.coin += coin;
                        to.dimond += dimond;
                        Call("SC_reqUpdateCoin", p.coin);
                        Call("SC_reqUpdateDimond", (int)p.dimond);
                        break;
                    }
                case "CS_createFish":
                    p.fishes.Add(new FishRecord { uuid = (uint)a[0], fishid = (ushort)a[1] });
                    break;
                case "CS_removeFish":
                    p.fishes.RemoveAll(f => f.uuid == (uint)a[0]);
                    break;
                case "CS_updateFishLiveTime":
                    foreach (FishRecord f in p.fishes)
                        if (f.uuid == (uint)a[0]) f.livetime = (uint)a[1];
                    break;
                default:
                    Debug.Log("GameServer: no answer to " + m.name);
                    return;
            }
            Save();
        }

        static string Today() { return DateTime.Now.ToString("yyyy-MM-dd"); }

        /// <summary>After 30 days a new round of check-in starts, on the second table.</summary>
        static void NewSignInRound(Player p)
        {
            if (p.signInDays >= 30 && p.lastSignIn != Today())
            {
                p.signInDays = 0;
                p.signInRounds++;
            }
        }
    }
}
