// Stand-in for the Google Mobile Ads (AdMob) SDK, an ad service that is not rebuilt here: an ad
// unit id that is not empty loads at once, an empty one fails, and the viewer closes each
// interstitial as soon as it is shown. What a banner shows or hides is written as a line.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top }

    /// <summary>What a banner and an interstitial share.</summary>
    public class AdView
    {
        private readonly string adUnitId;
        protected bool loaded;
        public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

        protected AdView(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request)
        {
            loaded = !string.IsNullOrEmpty(adUnitId);
            if (loaded)
                AdLoaded?.Invoke(this, EventArgs.Empty);
            else
                AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
        }

        public void Destroy() => loaded = false;

        protected void OpenAndClose()
        {
            AdOpened?.Invoke(this, EventArgs.Empty);
            AdClosing?.Invoke(this, EventArgs.Empty);
            AdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : AdView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) : base(adUnitId) { }

        public void Show() => UnityEngine.Debug.Log("BannerView shown");

        public void Hide() => UnityEngine.Debug.Log("BannerView hidden");
    }

    public class InterstitialAd : AdView
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            OpenAndClose();
        }
    }
}
