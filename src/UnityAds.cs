using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded video ads: a video watched to its end brings the video gift.
/// </summary>
public class UnityAds : MonoBehaviour
{
    public static UnityAds Instance;
    public string RewardedPlacementId = "rewardedVideo";

    private void Awake()
    {
        Instance = this;
    }

    public void ShowRewardedVideoAd()
    {
        Advertisement.Show(RewardedPlacementId, new ShowOptions { resultCallback = OnAdResult });
    }

    void OnAdResult(ShowResult Result)
    {
        if (Result == ShowResult.Finished)
            GiftClaiming.instance.GiveVideoGift();
    }
}
