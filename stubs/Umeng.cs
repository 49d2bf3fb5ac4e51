// Stand-in for Umeng analytics (Umeng.Analytics, Umeng.GA): no service is reached; each call prints
// what it would send.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) => Send("start " + appKey + ", " + channelId);
        public static void SetLogEnabled(bool value) => Send("log " + value);
        public static void onPause() => Send("onPause");
        public static void onResume() => Send("onResume");
        public static void onKillProcess() => Send("onKillProcess");

        protected static void Send(string call) => Debug.Log("umeng: " + call);
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level) => Send("startLevel " + level);
        public static void FinishLevel(string level) => Send("finishLevel " + level);
    }
}
