// Stand-ins for the ad SDK's three placements: they show no ad and print what they would show.
using LanneRen;
using UnityEngine;

public class RewardedVideo
{
    public static readonly RewardedVideo Instance = new RewardedVideo();

    public bool IsLoaded { get; private set; } = true;

    public void Reload()
    {
        IsLoaded = true;
    }

    /// <summary>
    /// A loaded video counts as watched to its end; else the video is closed unwatched.
    /// </summary>
    public void Show()
    {
        if (IsLoaded)
        {
            IsLoaded = false;
            Debug.Log("ad: rewarded video");
            ChatPresenter.Instance.RewardVideoRewarded();
        }
        else
        {
            ChatPresenter.Instance.RewardVideoClosed();
        }
    }
}

public class GameoverAds
{
    public static readonly GameoverAds Instance = new GameoverAds();

    public void ShowAd()
    {
        Debug.Log("ad: game over banner");
    }

    public void HideAd()
    {
    }
}

public class Interstitial
{
    public static readonly Interstitial Instance = new Interstitial();

    public void Show()
    {
        Debug.Log("ad: interstitial");
    }
}
