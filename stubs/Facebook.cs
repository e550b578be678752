// Stand-in for the Facebook SDK: Init marks it initialised and calls back, and app activations and
// the app-event limit are kept and printed. Nothing is sent.
using System;

namespace Facebook.Unity {
    public static class FB {
        public static bool IsInitialized { get; private set; }
        public static int activations;
        static bool limitAppEventUsage;

        public static bool LimitAppEventUsage {
            get => limitAppEventUsage;
            set { limitAppEventUsage = value; Console.WriteLine("[facebook] app event usage " + (value ? "limited" : "not limited")); }
        }

        public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse) {
            IsInitialized = true;
            Console.WriteLine("[facebook] initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { activations++; Console.WriteLine("[facebook] app activated"); }
    }
}
