/*
 * Initializes Unity Ads once on Start and shows video ads, telling the caller only whether the ad
 * was watched to the end.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Debug = UnityEngine.Debug;

public class UnityAdsManager : Singleton<UnityAdsManager>
{
    #region Fields
    private const string ADS_ID = "YOUR_UNITY_ADS_GAME_ID";
    #endregion

    #region Properties

    /// <summary>
    /// Reads the SDK state on each access rather than caching it.
    /// </summary>
    public bool p_isReady { get { return Advertisement.IsReady();} }
    public bool p_isInitialized { get { return Advertisement.isInitialized; } }

    #endregion

    #region Methods   
    #region UnityMethods
    private void Start()
    {
        InitializeUnityAds();
    }
    #endregion

    public void ShowUnityAd(Action<bool> adResultCallback)
    {
        var options = new ShowOptions
        {
            resultCallback = (result) =>
            {
                // Only ShowResult.Finished counts; Skipped and Failed both reach the callback as
                // false.
                adResultCallback(result == ShowResult.Finished);
            }
        };

        Advertisement.Show(null, options);
    }

    public void InitializeUnityAds()
    {
        Debug.Log(p_isInitialized);
        if (!Advertisement.isSupported)
        {
            Debug.Log("Platform not supported");
        }
        else if (!p_isInitialized)
        {
            // Test mode follows Debug.isDebugBuild, so development builds request test ads.
            Advertisement.Initialize(ADS_ID, Debug.isDebugBuild);
        }

        Debug.Log(p_isInitialized + " : " + p_isReady);
    }
    #endregion
}
