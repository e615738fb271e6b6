/*
 * Exercises the client protocol layer: login and event routing, the type and method tables that
 * EntityDef builds, and round trips of every server-to-client and client-to-server call. Transport
 * records whatever the app sends instead of using a network, and TestAccount and TestAvatar record
 * each decoded call as text through Call and D. Each test then compares the text of the values
 * sent with the text of the values received. Start gives a test a fresh data folder and a new
 * KBEMain, then swaps in the recording transport. Arguments come from Sample and from reflection
 * for each method the definitions list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using KBEngine;
using UnityEngine;
using Xunit;

/// <summary>Job 30: the protocol layer (EntityDef, the generated decoders and calls) over the KBEngine stand-in.</summary>
public class KBEngineTests
{
    /// <summary>
    /// Keeps logins as "account/password/data" strings and calls as entity id and raw bytes, in the
    /// order they were sent.
    /// </summary>
    class Transport : IKBTransport
    {
        public List<string> logins = new List<string>();
        public List<KeyValuePair<int, byte[]>> calls = new List<KeyValuePair<int, byte[]>>();
        /// <summary>
        /// The extra login bytes are read as UTF-8, so the login test can compare a single string.
        /// </summary>
        public void login(string account, string password, byte[] datas) { logins.Add(account + "/" + password + "/" + System.Text.Encoding.UTF8.GetString(datas)); }
        public void sendCall(int entityID, byte[] call) { calls.Add(new KeyValuePair<int, byte[]>(entityID, call)); }
    }

    /// <summary>
    /// Its handler is private and is given to registerOut only by name; the login test shows that
    /// the event still reaches it.
    /// </summary>
    class Listener
    {
        public List<string> got = new List<string>();
        void UpdateCoinText(string coin) { got.Add(coin); }
    }

    /// <summary>
    /// Records the two account calls as text, and each property callback as the x of the vector it
    /// receives, so the tests can tell which value each callback got.
    /// </summary>
    class TestAccount : AccountBase
    {
        public List<string> got = new List<string>();
        public override void SC_sendCreateAvatarResult(byte a) { got.Add(Call("SC_sendCreateAvatarResult", a)); }
        public override void SC_sendIsNew() { got.Add(Call("SC_sendIsNew")); }
        public override void onPositionChanged(Vector3 old) { got.Add("position " + old.x); }
        public override void onDirectionChanged(Vector3 old) { got.Add("direction " + old.x); }
    }

    /// <summary>Records each decoded call as its name and values.</summary>
    class TestAvatar : AvatarBase
    {
        public List<string> got = new List<string>();
        /// <summary>
        /// Passes all arguments as one array, so that Call prints them as one parenthesised list.
        /// </summary>
        void R(string name, params object[] a) { got.Add(Call(name, a)); }
        public override void SC_CurOnlineNum(uint a) { R("SC_CurOnlineNum", a); }
        public override void SC_UnlockFishUpdate(string a) { R("SC_UnlockFishUpdate", a); }
        public override void SC_UnlockFoodUpdate(string a) { R("SC_UnlockFoodUpdate", a); }
        public override void SC_UnlockGunUpdate(ushort a) { R("SC_UnlockGunUpdate", a); }
        public override void SC_UnlockPetUpdate(string a) { R("SC_UnlockPetUpdate", a); }
        public override void SC_UpdatePlayerHeadId(byte a) { R("SC_UpdatePlayerHeadId", a); }
        public override void SC_reqOpenClose(byte a) { R("SC_reqOpenClose", a); }
        public override void SC_reqUpdateBasicInfo(string a, byte b) { R("SC_reqUpdateBasicInfo", a, b); }
        public override void SC_reqUpdateCoin(ulong a) { R("SC_reqUpdateCoin", a); }
        public override void SC_reqUpdateDimond(int a) { R("SC_reqUpdateDimond", a); }
        public override void SC_sendCSJVedioRewardTime(uint a) { R("SC_sendCSJVedioRewardTime", a); }
        public override void SC_sendDailyCheckInInfo(byte a, byte b, byte c) { R("SC_sendDailyCheckInInfo", a, b, c); }
        public override void SC_sendDailyUpdateStatus(byte a) { R("SC_sendDailyUpdateStatus", a); }
        public override void SC_sendFishes(FISH_DATA_LIST a) { R("SC_sendFishes", a); }
        public override void SC_sendGDTVedioRewardTime(uint a) { R("SC_sendGDTVedioRewardTime", a); }
        public override void SC_sendHeartBeatTime(int a) { R("SC_sendHeartBeatTime", a); }
        public override void SC_sendMyPlayerData(string a, uint b, ulong c, uint d, ushort e, uint f, ushort g, byte h, byte i, byte j) { R("SC_sendMyPlayerData", a, b, c, d, e, f, g, h, i, j); }
        public override void SC_sendMyRank(ushort a, ushort b, ushort c) { R("SC_sendMyRank", a, b, c); }
        public override void SC_sendProvinceInfo(PROVINCEDATA_LIST a) { R("SC_sendProvinceInfo", a); }
        public override void SC_sendRankList(RANKDATA_LIST a, ushort b, ushort c, byte d) { R("SC_sendRankList", a, b, c, d); }
        public override void SC_sendReward(byte a, byte b, uint c) { R("SC_sendReward", a, b, c); }
        public override void SC_sendTalkResponse(TALK_INFO a) { R("SC_sendTalkResponse", a); }
        public override void SC_sendUnlockAutoFeed(byte a) { R("SC_sendUnlockAutoFeed", a); }
        public override void SC_sendUnlockAutoPickUp(byte a) { R("SC_sendUnlockAutoPickUp", a); }
        public override void SC_sendWarning(string a) { R("SC_sendWarning", a); }
        public override void onTalk(string a) { R("onTalk", a); }
    }

    /// <summary>
    /// The method name followed by the formatted arguments. For example, Call("SC_reqUpdateCoin",
    /// 5UL) gives "SC_reqUpdateCoin(5:UInt64)", and a call with no arguments ends in "()".
    /// </summary>
    static string Call(string name, params object[] args) { return name + D(args); }

    /// <summary>A value as text with its type, records and lists field by field, so a changed width or order shows.</summary>
    static string D(object o)
    {
        // The checks run in order: argument arrays come first, then any type with a public field
        // named values (the list types, which would otherwise match the KBEngine branch), then
        // other KBEngine records field by field. Plain values print with their type name, so a
        // byte 3 ("3:Byte") and a ushort 3 ("3:UInt16") differ.
        if (o is object[] a) return "(" + string.Join(", ", a.Select(D)) + ")";
        FieldInfo values = o.GetType().GetField("values");
        if (values != null) return "[" + string.Join(", ", ((System.Collections.IEnumerable)values.GetValue(o)).Cast<object>().Select(D)) + "]";
        if (o.GetType().Namespace == "KBEngine") return "{" + string.Join(", ", o.GetType().GetFields().Select(f => f.Name + "=" + D(f.GetValue(o)))) + "}";
        return o + ":" + o.GetType().Name;
    }

    /// <summary>A sample value for a codec, distinct per argument position.</summary>
    static object Sample(DATATYPE_BASE c, int i)
    {
        // Each value is shifted by the argument position i, so two arguments of the same type
        // differ and a swapped order fails. 5000000000 and 1UL << 40 are above 2^32 and so use the
        // high bytes. The INT32 values are negative to test the sign, and the strings are
        // non-ASCII to test multi-byte encoding.
        switch (c)
        {
            case DATATYPE_UINT8: return (byte)(i + 1);
            case DATATYPE_UINT16: return (ushort)(300 + i);
            case DATATYPE_UINT32: return 70000u + (uint)i;
            case DATATYPE_UINT64: return 5000000000UL + (ulong)i;
            case DATATYPE_INT32: return -7 - i;
            case DATATYPE_UNICODE: return "鱼缸" + i;
            case DATATYPE_FISH_DATA_LIST: return new FISH_DATA_LIST { values = { new FISH_DATA { fishid = 3, uuid = 70001, livetime = 600 }, new FISH_DATA { fishid = 9, uuid = 2, livetime = 1 } } };
            case DATATYPE_RANKDATA_LIST: return new RANKDATA_LIST { values = { new RANKDATA { coin = 1UL << 40, dimond = 5, level = 7, idx = 2, headId = 4, name = "王" } } };
            case DATATYPE_PROVINCEDATA_LIST: return new PROVINCEDATA_LIST { values = { new PROVINCEDATA { idx = 11, coin = 1UL << 33 } } };
            case DATATYPE_TALK_INFO: return new TALK_INFO { headId = 3, lv = 9, flag = 123456, time = 99, name = "李", content = "你好" };
        }
        // An argument type without a case fails the test with its type name, until Sample learns
        // it.
        throw new ArgumentException(c.GetType().Name);
    }

    /// <summary>
    /// The recording transport is put on KBEngineApp.app only after the KBEMain component has been
    /// added.
    /// </summary>
    static KBEngineApp Start(Transport transport)
    {
        TestScene.NewDataFolder();
        new GameObject("clientapp").AddComponent<KBEMain>();
        KBEngineApp.app.transport = transport;
        return KBEngineApp.app;
    }

    [Fact]
    public void Login_goes_to_the_transport_and_out_events_wait_for_the_frame()
    {
        Transport transport = new Transport();
        KBEngineApp app = Start(transport);
        Assert.Null(app.player());

        // Incoming events reach the transport at once: the assertion comes before any frame runs.
        KBEngine.Event.fireIn("login", "dev", "123456", System.Text.Encoding.UTF8.GetBytes("LinuxPlayer"));
        Assert.Equal(new[] { "dev/123456/LinuxPlayer" }, transport.logins);

        Listener listener = new Listener();
        KBEngine.Event.registerOut("UpdateCoinText", listener, "UpdateCoinText");
        // Outgoing events are held until a frame runs, so the listener is still empty until
        // Engine.Step.
        KBEngine.Event.fireOut("UpdateCoinText", "15");
        Assert.Empty(listener.got);
        Engine.Step();
        Assert.Equal(new[] { "15" }, listener.got);

        // After deregistering, a fired event followed by a frame adds nothing.
        KBEngine.Event.deregisterOut(listener);
        KBEngine.Event.fireOut("UpdateCoinText", "16");
        Engine.Step();
        Assert.Equal(new[] { "15" }, listener.got);
    }

    [Fact]
    public void EntityDef_reset_rebuilds_both_modules_from_scratch()
    {
        EntityDef.init();
        // A stale key is planted after init; reset has to drop it, which shows that it rebuilds
        // the tables rather than adding to them.
        EntityDef.datatypes["STALE"] = new DATATYPE_UINT8();
        EntityDef.reset();

        Assert.False(EntityDef.datatypes.ContainsKey("STALE"));
        // UID shares the very codec instance of UINT64.
        Assert.Same(EntityDef.datatypes["UINT64"], EntityDef.datatypes["UID"]);
        Assert.Same(EntityDef.moduledefs["Account"], EntityDef.idmoduledefs[1]);
        Assert.Same(EntityDef.moduledefs["Avatar"], EntityDef.idmoduledefs[2]);
        // Client and base method counts for module ids 1 and 2. The client counts, 2 and 26, equal
        // the overrides in TestAccount and TestAvatar.
        Assert.Equal(new[] { 2, 1 }, new[] { EntityDef.idmoduledefs[1].idmethods.Count, EntityDef.idmoduledefs[1].idbase_methods.Count });
        Assert.Equal(new[] { 26, 20 }, new[] { EntityDef.idmoduledefs[2].idmethods.Count, EntityDef.idmoduledefs[2].idbase_methods.Count });
    }

    [Fact]
    public void Every_server_call_reaches_its_handler_with_the_values_sent()
    {
        Start(new Transport());
        foreach (string module in new[] { "Account", "Avatar" })
        {
            foreach (Method method in EntityDef.moduledefs[module].idmethods.Values)
            {
                // One sample per argument codec, with the argument position as i.
                object[] args = method.args.Select(Sample).ToArray();
                // The stream is encoded as the server would send it, then decoded by a fresh
                // entity, so the Single check below sees only this call.
                KBEngine.MemoryStream stream = KBEngineApp.encodeClientCall(module, method.name, args);
                Entity entity = module == "Account" ? new TestAccount() : new TestAvatar();
                entity.onRemoteMethodCall(stream);

                List<string> got = entity is TestAccount ac ? ac.got : ((TestAvatar)entity).got;
                Assert.Equal(Call(method.name, args), Assert.Single(got));
                // An empty stream shows that the decoder read exactly the bytes written, no more
                // and no fewer.
                Assert.Equal(0, stream.length());
            }
        }
    }

    [Fact]
    public void Every_client_call_decodes_back_through_EntityDef()
    {
        Transport transport = new Transport();
        Start(transport);
        // The entity ids 4 and 5 are distinct, so the check on sent.Key tells the two calls apart.
        foreach (EntityCall call in new EntityCall[] { new EntityBaseEntityCall_AccountBase(4, "Account"), new EntityBaseEntityCall_AvatarBase(5, "Avatar") })
        {
            MethodInfo[] methods = call.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // Every base method has exactly one generated public method, and the class has no
            // extra public methods.
            Assert.Equal(EntityDef.moduledefs[call.className].base_methods.Count, methods.Length);
            foreach (MethodInfo mi in methods)
            {
                ParameterInfo[] ps = mi.GetParameters();
                // String parameters get "名" plus the position; all others get the position plus 2,
                // converted to the parameter's type. For example, a first parameter of type byte
                // gets 2:Byte.
                object[] args = ps.Select((p, i) => p.ParameterType == typeof(string) ? "名" + i : Convert.ChangeType(i + 2, p.ParameterType)).ToArray();
                mi.Invoke(call, args);

                // The call just invoked is the last one the transport recorded.
                KeyValuePair<int, byte[]> sent = transport.calls.Last();
                object[] decoded;
                Method method = KBEngineApp.decodeCall(call.className, sent.Value, out decoded);
                Assert.Equal(call.id, sent.Key);
                Assert.Equal(mi.Name, method.name);
                // D compares values together with their types, so a width that differs between the
                // generated call and the definitions fails here.
                Assert.Equal(D(args), D(decoded));
            }
        }
    }

    [Fact]
    public void Property_updates_set_position_and_direction_and_call_back_only_in_world()
    {
        Start(new Transport());
        // The entity is marked inited but is not yet in the world.
        TestAccount account = new TestAccount { inited = true };
        KBEngine.MemoryStream stream = new KBEngine.MemoryStream();
        // The second byte of each update chooses the property: 1 sets position and 2 sets
        // direction, as the assertions below confirm.
        stream.writeUint8(0); stream.writeUint8(1); stream.writeVector3(new Vector3(1, 2, 3));
        stream.writeUint8(0); stream.writeUint8(2); stream.writeVector3(new Vector3(4, 5, 6));
        stream.writeUint8(0); stream.writeUint8(3); stream.writeUint32(8);
        account.onUpdatePropertys(stream);

        Assert.Equal(new Vector3(1, 2, 3), account.position);
        Assert.Equal(new Vector3(4, 5, 6), account.direction);
        // Outside the world, updates change the values but raise no callbacks.
        Assert.Empty(account.got);

        // Once the entity is in the world, one more update and callPropertysSetMethods together
        // give three callbacks in this fixed order.
        account.inWorld = true;
        stream.writeUint8(0); stream.writeUint8(1); stream.writeVector3(new Vector3(7, 8, 9));
        account.onUpdatePropertys(stream);
        account.callPropertysSetMethods();
        Assert.Equal(new[] { "position 1", "direction 4", "position 7" }, account.got);
    }
}
