// Stand-in for the lygame ad/platform SDK (not rebuilt): ads, toasts and the privacy page only print.
// A rewarded ad reports success and then a rewarded close, unless a test's own call set NoFill or
// ClosedEarly.
namespace lygame
{
    public delegate void OpenAdResultCallback(bool isSucces);
    public delegate void OnAdClosedCallback(bool isReward);

    public static class LyAds
    {
        /// <summary>Set only by a test: no ad can be had, so rewarded ads report failure.</summary>
        public static bool NoFill;
        /// <summary>Set only by a test: the player closes a rewarded ad before its end, so it reports no reward.</summary>
        public static bool ClosedEarly;
        public static void openAd(string adId) { UnityEngine.Debug.Output("ad: " + adId); }
        public static void openAd(string adId, OpenAdResultCallback onResult, OnAdClosedCallback onClosed)
        {
            UnityEngine.Debug.Output("ad: " + adId + (NoFill ? " (no fill)" : " (rewarded)"));
            onResult?.Invoke(!NoFill);
            if (!NoFill) onClosed?.Invoke(!ClosedEarly);
        }
        public static void closeAllBannerAd() { }
    }

    public static class LyGames
    {
        public static void showToast(string text) { UnityEngine.Debug.Output("toast: " + text); }
        public static void openPrivacyPolicy() { UnityEngine.Debug.Output("privacy policy"); }
    }
}
