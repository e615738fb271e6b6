// Stand-in for the Umeng analytics SDK (Analytics, GA): each call is recorded in Analytics.Calls as
// "Name arg1 arg2 ..." and written to the log as "Umeng: Name arg1 arg2 ..."; nothing is sent.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        /// <summary>
        /// The Umeng SDK has no such list; it is kept only here, in call order, and nothing clears
        /// it, not even Engine.Reset, so it grows for the whole run.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        protected static void Record(string name, params object[] args)
        {
            string call = args.Length == 0 ? name : name + " " + string.Join(" ", args);
            Calls.Add(call);
            UnityEngine.Debug.Log("Umeng: " + call);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Record("StartWithAppKeyAndChannelId", appKey, channelId); }
        public static void PageBegin(string pageName) { Record("PageBegin", pageName); }
        public static void PageEnd(string pageName) { Record("PageEnd", pageName); }
        public static void Event(string eventId) { Record("Event", eventId); }
        public static void Event(string eventId, string label) { Record("Event", eventId, label); }
        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            List<string> pairs = new List<string>();
            foreach (var kv in attributes) pairs.Add(kv.Key + "=" + kv.Value);
            Record("Event", eventId, string.Join(",", pairs));
        }
    }

    public class GA : Analytics
    {
        public enum PaySource { AppStore, Alipay, WeChat, Other }

        public static void ProfileSignIn(string userId) { Record("ProfileSignIn", userId); }
        public static void ProfileSignIn(string userId, string provider) { Record("ProfileSignIn", userId, provider); }
        public static void ProfileSignOff() { Record("ProfileSignOff"); }
        public static void Pay(double cash, PaySource source, double coin) { Record("Pay", cash, source, coin); }
        public static void Pay(double cash, PaySource source, string item, int amount, double price) { Record("Pay", cash, source, item, amount, price); }
        public static void Buy(string item, int amount, double price) { Record("Buy", item, amount, price); }
        public static void Use(string item, int amount, double price) { Record("Use", item, amount, price); }
        public static void StartLevel(string level) { Record("StartLevel", level); }
        public static void FinishLevel(string level) { Record("FinishLevel", level); }
        public static void FailLevel(string level) { Record("FailLevel", level); }
        public static void SetUserLevel(int level) { Record("SetUserLevel", level); }
    }
}
