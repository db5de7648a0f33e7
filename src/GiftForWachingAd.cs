/*
 * Offers coins for watching a Unity video ad: readiness needs both the ads manager and a
 * TimeFromReboot timer, a finished view grants coins and activates a button, and disabling the
 * object tells the timer whether the gift was taken.
 */
using SelbeDor;
using UnityEngine;
using UnityEngine.Advertisements;

public class GiftForWachingAd : IsReadyAble
{
    #region Fields
    [SerializeField]
    private AdAdapter adAdapter;
    [SerializeField]
    private int coinReward = 20;
    private TimeFromReboot timeFromReboot;
    private MyParticles myParticles;
    private RewardInfo rewardInfo;
    private SpecialButtonActivator activator;
    private bool takenGift;
    #endregion

    #region Methods
    #region UnityMethods
    private void Awake()
    {
        timeFromReboot = GetComponent<TimeFromReboot>();
        myParticles = FindObjectOfType<MyParticles>();
        rewardInfo = FindObjectOfType<RewardInfo>();
        activator = GetComponentInParent<SpecialButtonActivator>();
    }

    private void OnDisable()
    {
        // The flag is passed to ChooseNewTime and then cleared for the next enable.
        if (takenGift)
        {
            timeFromReboot.ChooseNewTime(true);
        }
        else
        {
            timeFromReboot.ChooseNewTime(false);
        }
        takenGift = false;
    }
    #endregion

    #region Private
    private void reward()
    {
        Singleton<CoinsManager>.Instance.AddTotalCoins(coinReward, false);
        takenGift = true;
        activator.ActivateButton();
    }
    #endregion

    #region Public
    public override bool IsReady()
    {
        // Runs Awake here if it has not set timeFromReboot yet, so the timer check below has a
        // component.
        if (timeFromReboot == null)
            Awake();

        return Singleton<UnityAdsManager>.Instance.p_isReady && timeFromReboot.IsReady();
    }
    public void AdButtonClicked()
    {
        adAdapter.ShowUnityAd();
        adAdapter.BlockBGAds();
        // State is switched to VideoAd for the call and restored as soon as ShowUnityAd returns.
        GameManager.GameState state = GameManager.CurrentState;
        GameManager.CurrentState = GameManager.GameState.VideoAd;
        Singleton<UnityAdsManager>.Instance.ShowUnityAd(isUserWatchedWholeAd =>
        {
            // Only a finished view rewards; OnDisable is then called directly so the timer picks
            // its next time with takenGift true.
            if (isUserWatchedWholeAd)
            {
                reward();
                OnDisable();
            }
        });
        GameManager.CurrentState = state;
    }
    #endregion

    public override bool CouldBeShow()
    {
        if (timeFromReboot == null)
            Awake();

        return Singleton<UnityAdsManager>.Instance.p_isReady && timeFromReboot.IsReady();
    }
#endregion
}
