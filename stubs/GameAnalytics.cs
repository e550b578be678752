// Stand-in for the GameAnalytics SDK: keeps and prints the events it is given. There is no
// remote-config server, so a command-center value is the default the caller gives.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK {
    public enum GAProgressionStatus { Start, Fail }

    public static class GameAnalytics {
        public static bool initialized;
        public static List<string> events = new List<string>();

        static void Keep(string e) { events.Add(e); Console.WriteLine("[analytics] " + e); }

        public static void Initialize() { initialized = true; Console.WriteLine("[analytics] initialized"); }
        public static void NewDesignEvent(string eventName) => Keep("design " + eventName);
        public static void NewProgressionEvent(GAProgressionStatus status, string progression) => Keep("progression " + status + " " + progression);
        public static string GetCommandCenterValueAsString(string key, string defaultValue) => defaultValue;
    }
}
