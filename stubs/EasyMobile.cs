// Stand-in for the EasyMobile SDK (ads, consent dialog and data privacy, leaderboard scores).
// No ad network, consent store or sign-in server is reached: it keeps what it is told, prints one
// line for it, and shows ads until the player closes, watches or skips them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EasyMobile {
    public enum BannerAdPosition { Bottom }
    public enum InterstitialAdNetwork { None }
    public enum RewardedAdNetwork { None }

    public class AdPlacement {
        public static readonly AdPlacement Default = new AdPlacement();
    }

    public static class Advertising {
        public static bool bannerShown, interstitialReady, interstitialShowing, rewardedShowing, dataPrivacyConsent;
        /// <summary>Ready from the start and again after each show, as the SDK's auto-loading does.</summary>
        public static bool rewardedAdReady = true;
        public static event Action<InterstitialAdNetwork, AdPlacement> InterstitialAdCompleted;
        public static event Action<RewardedAdNetwork, AdPlacement> RewardedAdCompleted;
        public static event Action<RewardedAdNetwork, AdPlacement> RewardedAdSkipped;

        static void Say(string what) => Console.WriteLine("[ads] " + what);

        public static void ShowBannerAd(BannerAdPosition position) { bannerShown = true; Say("banner shown at " + position); }
        public static void HideBannerAd() { bannerShown = false; Say("banner hidden"); }
        public static bool IsInterstitialAdReady() => interstitialReady;
        public static void LoadInterstitialAd() { interstitialReady = true; Say("interstitial loaded"); }
        public static void ShowInterstitialAd() { interstitialReady = false; interstitialShowing = true; Say("interstitial shown"); }
        public static bool IsRewardedAdReady() => rewardedAdReady;
        public static void ShowRewardedAd() { rewardedAdReady = false; rewardedShowing = true; Say("rewarded ad shown"); }
        public static void GrantDataPrivacyConsent() { dataPrivacyConsent = true; Say("data privacy consent granted"); }
        public static void RevokeDataPrivacyConsent() { dataPrivacyConsent = false; Say("data privacy consent revoked"); }

        /// <summary>The player closes the interstitial that is shown; false when none is.</summary>
        public static bool CloseInterstitial() {
            if (!interstitialShowing) return false;
            interstitialShowing = false;
            Say("interstitial closed");
            InterstitialAdCompleted?.Invoke(InterstitialAdNetwork.None, AdPlacement.Default);
            return true;
        }

        /// <summary>The player watches (true) or skips the rewarded ad that is shown; false when none is.</summary>
        public static bool EndRewardedAd(bool watched) {
            if (!rewardedShowing) return false;
            rewardedShowing = false;
            rewardedAdReady = true;
            Say(watched ? "rewarded ad watched" : "rewarded ad skipped");
            (watched ? RewardedAdCompleted : RewardedAdSkipped)?.Invoke(RewardedAdNetwork.None, AdPlacement.Default);
            return true;
        }
    }

    public class ConsentDialog {
        public delegate void CompletedHandler(ConsentDialog dialog, CompletedResults results);
        public event CompletedHandler Completed;
        /// <summary>The ids of the dialog's toggles, in the order they show.</summary>
        public string[] toggleIds = new string[0];
        public bool showing;

        public class CompletedResults {
            public Dictionary<string, bool> toggleValues;
        }

        public void Show(bool isDismissible) {
            showing = true;
            Console.WriteLine("[consent] dialog shown with " + toggleIds.Length + " toggles");
        }

        /// <summary>The player answers with a value for each toggle; false when the dialog is not shown.</summary>
        public bool Complete(params bool[] values) {
            if (!showing || values.Length != toggleIds.Length) return false;
            showing = false;
            Console.WriteLine("[consent] dialog completed: " + string.Join(", ", values.Select(v => v ? "on" : "off")));
            Completed?.Invoke(this, new CompletedResults { toggleValues = toggleIds.Zip(values).ToDictionary(p => p.First, p => p.Second) });
            return true;
        }
    }

    public static class Privacy {
        public static bool globalDataPrivacyConsent;
        static ConsentDialog defaultDialog = new ConsentDialog();
        public static ConsentDialog GetDefaultConsentDialog() => defaultDialog;
        public static void GrantGlobalDataPrivacyConsent() { globalDataPrivacyConsent = true; Console.WriteLine("[consent] global data privacy consent granted"); }
        public static void RevokeGlobalDataPrivacyConsent() { globalDataPrivacyConsent = false; Console.WriteLine("[consent] global data privacy consent revoked"); }
    }

    /// <summary>No sign-in server here: a reported score is kept and printed, not sent.</summary>
    public static class GameServices {
        public static long reportedScore;
        public static void ReportScore(long score, string leaderboardName, Action<bool> callback) {
            reportedScore = score;
            Console.WriteLine("[leaderboard] score " + score + " kept for " + leaderboardName);
            callback?.Invoke(false);
        }
    }
}
