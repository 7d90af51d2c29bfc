// Stand-in for the rewarded-video ad service: no ad network; no video loads by itself, and
// LoadRewardVideo, the stand-in's own call, delivers one as the network would.
using System;

public class GoogleMobileAdsHelper
{
    public static GoogleMobileAdsHelper instance = new GoogleMobileAdsHelper();
    bool ready;
    event EventHandler<EventArgs> loaded, closed;

    public bool IsVideoReady() => ready;

    public void AddRewardVideoLoadedEvent(EventHandler<EventArgs> handler) => loaded += handler;

    public void RemoveRewardVideoLoadedEvent(EventHandler<EventArgs> handler) => loaded -= handler;

    public void AddRewardVideoClosedEvent(EventHandler<EventArgs> handler) => closed += handler;

    public void RemoveRewardVideoClosedEvent(EventHandler<EventArgs> handler) => closed -= handler;

    public void LoadRewardVideo()
    {
        ready = true;
        loaded?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>A ready video is used up: the reward, then the closed event; with none, onFailed.</summary>
    public void ShowRewardBasedVideo(Action onReward, Action onFailed)
    {
        if (!ready)
        {
            onFailed?.Invoke();
            return;
        }
        ready = false;
        onReward();
        closed?.Invoke(this, EventArgs.Empty);
    }
}
