// Stands in for AdstirVideoReward, the video-reward ad plug-in (ADstir): Init, Load, Show and the
// static call-back fields. No ad network here: a load succeeds a moment later (never inside Load),
// and Show pauses the app (OnApplicationPause(true)), "plays" the ad to its end, then calls
// OnComplete and OnClose and resumes the app (OnApplicationPause(false)), as a full-screen ad does.
// Each call is logged.
using UnityEngine;

public static class AdstirVideoReward
{
    public delegate void AdstirVideoRewardDelegate(int spot);

    public static AdstirVideoRewardDelegate OnLoad;
    public static AdstirVideoRewardDelegate OnFailToLoad;
    public static AdstirVideoRewardDelegate OnComplete;
    public static AdstirVideoRewardDelegate OnCancel;
    public static AdstirVideoRewardDelegate OnClose;

    // Game time from Load to OnLoad, and from Show to the end of the ad.
    const float LoadSeconds = 0.5f;
    const float PlaySeconds = 1.0f;

    static string media;
    static int[] spots = new int[0];
    static readonly System.Collections.Generic.HashSet<int> loaded = new System.Collections.Generic.HashSet<int>();

    public static void Init(string mediaId, int[] spotIds)
    {
        media = mediaId;
        spots = spotIds ?? new int[0];
        Debug.Log("AdstirVideoReward: Init media " + mediaId + ", spots " + string.Join(",", spots));
    }

    public static void Load(int spot)
    {
        Debug.Log("AdstirVideoReward: Load spot " + spot);
        string label = "adstir-load-" + spot;
        if (PluginScheduler.Pending(label)) return;
        bool known = media != null && System.Array.IndexOf(spots, spot) >= 0;
        PluginScheduler.After(LoadSeconds, label, () =>
        {
            if (known)
            {
                loaded.Add(spot);
                Debug.Log("AdstirVideoReward: spot " + spot + " loaded");
                if (OnLoad != null) OnLoad(spot);
            }
            else
            {
                Debug.Log("AdstirVideoReward: spot " + spot + " failed to load (not initialised)");
                if (OnFailToLoad != null) OnFailToLoad(spot);
            }
        });
    }

    public static void Show(int spot)
    {
        if (!loaded.Remove(spot))
        {
            Debug.Log("AdstirVideoReward: Show spot " + spot + ": no ad loaded, nothing shown");
            return;
        }
        Debug.Log("AdstirVideoReward: Show spot " + spot + ": the video ad plays full screen, the app is paused");
        Host.Pause(true);
        PluginScheduler.After(PlaySeconds, "adstir-show-" + spot, () =>
        {
            Debug.Log("AdstirVideoReward: spot " + spot + " played to the end");
            if (OnComplete != null) OnComplete(spot);
            Debug.Log("AdstirVideoReward: spot " + spot + " closed, the app resumes");
            if (OnClose != null) OnClose(spot);
            Host.Pause(false);
        });
    }
}
