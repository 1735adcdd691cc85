// Stand-in for the Ez services (EzAds ad service, EzAnalytics, EzRemoteConfig): print lines, read env vars; nothing is rebuilt.
using System;
using UnityEngine;

public static class EzAds
{
    public static bool IsRewardedVideoLoaded() => true;

    // Prints a line, then about 0.5 s later on the frame loop rewards 1; never cancels.
    public static void ShowRewardedVideo(Action<int> onRewarded, Action onCanceled = null)
    {
        Engine.Log("EzAds: rewarded video shown");
        float t = 0;
        DG.Tweening.StandInRunner.Add(() =>
        {
            if ((t += Time.deltaTime) < 0.5f - 1e-4f) return true;
            onRewarded?.Invoke(1);
            return false;
        });
    }
}

public static class EzAnalytics
{
    public static void LogEvent(string category, string action, string label = "", long value = 0) =>
        Engine.Log($"EzAnalytics: {category}, {action}, {label}, {value}");
}

public static class EzRemoteConfig
{
    static string Env(string name) => Environment.GetEnvironmentVariable(name) ?? "";
    public static bool gameoverPromoOpen { get { var v = Env("GAMEOVER_PROMO_OPEN").Trim(); return v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase); } }
    public static string gameoverPromoVideo => Env("GAMEOVER_PROMO_VIDEO");
    public static string gameoverPromoUrl => Env("GAMEOVER_PROMO_URL");
}
