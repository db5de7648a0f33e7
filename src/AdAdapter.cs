using UnityEngine;

/// <summary>
/// Joins AdMobObject, on the same GameObject, to the game: requests the ads on Start, shows the
/// banner, and shows an interstitial when the app comes back from the background.
/// </summary>
public class AdAdapter : MonoBehaviour
{
    #region Fields
    [SerializeField]
    private string bannerId = "YOUR_ADMOB_BANNER_ID";
    [SerializeField]
    private string interstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
    private AdMobObject adMobObject;
    private bool bgAdsBlocked;
    #endregion

    #region Methods
    #region UnityMethods
    private void Start()
    {
        adMobObject = GetComponent<AdMobObject>();
        adMobObject.InitSdk(bannerId, interstitialId);
        adMobObject.RequestBanner();
        adMobObject.RequestInterstitial();
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
            return;
        // A block covers one return only.
        if (bgAdsBlocked)
            bgAdsBlocked = false;
        else if (adMobObject.IsFullScreenAdLoaded())
            adMobObject.ShowFullscreenAd();
        adMobObject.ShowBannerAd();
    }
    #endregion

    #region AdMobObject messages
    private void BannerLoaded()
    {
        adMobObject.ShowBannerAd();
    }

    private void AdsClosedCallback()
    {
        adMobObject.RequestInterstitial();
    }
    #endregion

    #region Public
    /// <summary>
    /// No interstitial on the next return from the background, as the user leaves on purpose.
    /// </summary>
    public void BlockBGAds()
    {
        bgAdsBlocked = true;
    }

    /// <summary>
    /// Hides the banner while a video ad plays.
    /// </summary>
    public void ShowUnityAd()
    {
        adMobObject.HideBannerAd();
    }
    #endregion
    #endregion
}
