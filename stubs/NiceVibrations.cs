// Stand-in for the NiceVibrations haptics SDK: there is no device to vibrate, so each haptic is
// kept and printed.
using System;
using System.Collections.Generic;

namespace MoreMountains.NiceVibrations {
    public enum HapticTypes { HeavyImpact }

    public static class MMVibrationManager {
        public static bool iOSHapticsInitialized;
        public static List<HapticTypes> haptics = new List<HapticTypes>();

        public static void Haptic(HapticTypes type) { haptics.Add(type); Console.WriteLine("[haptic] " + type); }
        public static void iOSInitializeHaptics() { iOSHapticsInitialized = true; }
        public static void iOSReleaseHaptics() { iOSHapticsInitialized = false; }
    }
}
