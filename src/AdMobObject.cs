using System;
using UnityEngine;
using GoogleMobileAds.Api;
using System.Collections;



/// <summary>
/// Wraps Google Mobile Ads banner and interstitial objects. Ad events only raise volatile flags,
/// and Update acts on them, so Invoke, SendMessage and StartCoroutine run from Update on the main
/// thread.
/// </summary>
public class AdMobObject : MonoBehaviour
{
    // Баннер
    private volatile bool m_bannerLoaded = false;

    // С полным экраном
    private InterstitialAd m_interstitial = null;

    // Объект банера
    private BannerView m_bannerView = null;

	// закрытие полноэкранного объявления
    private volatile bool m_performCloseIntersistial = false;

	// Повторное обьявление баннера
    private volatile bool m_performRerequestBanner = false;

    //Повторное объявление полноэкранного
    private volatile bool m_performRerequestInter = false;

	// вз вода из приложения
    private volatile bool m_performQuit = false;

    //нажатие рекламного разрыва
    private volatile bool m_performAdClicked;

    //Баннер загружен
    private volatile bool m_performBannerLoaded;

    #region BannerId and IntersisitialId

    // Id Баннер для GoogleAds
    private string AD_BANNER_ID;

    // ID Полноэкранного для GoogleAds
    private string AD_INTERSISTIAL_ID;

    #endregion

    /// <summary>
    /// The chain is else-if, so only one flag is handled per frame. Any others stay set and are
    /// handled on later frames, in this order of priority.
    /// </summary>
    void Update()
    {        
        if (m_performCloseIntersistial)
        {
            // The interstitial is released here, not in its Closed handler. Handlers are removed
            // before Destroy so the old object can no longer reach this component.
            if (m_interstitial != null)
            {
                // Очищаем всё из памяти
                m_interstitial.AdLoaded -= HandleInterstitialLoaded;
                m_interstitial.AdFailedToLoad -= HandleInterstitialFailedToLoad;
                m_interstitial.AdOpened -= HandleInterstitialOpened;
                m_interstitial.AdClosing -= HandleInterstitialClosing;
                m_interstitial.AdClosed -= HandleInterstitialClosed;
                m_interstitial.AdLeftApplication -= HandleInterstitialLeftApplication;
                m_interstitial.Destroy();
                m_interstitial = null;
            }
            m_performCloseIntersistial = false;
            // RequireReceiver logs an error if no component on this GameObject has
            // AdsClosedCallback.
            SendMessage("AdsClosedCallback", SendMessageOptions.RequireReceiver);
        }
        else if (m_performRerequestBanner)
        {
            m_performRerequestBanner = false;
            // A failed banner load is retried after 60 seconds.
            Invoke("RequestBanner", 60);
        }
        else if (m_performRerequestInter)
        {
            m_performRerequestInter = false;
            // A failed interstitial load is retried after 60 seconds, and each retry builds a new
            // interstitial object.
            Invoke("RequestInterstitial", 60);
        }
        else if (m_performBannerLoaded)
        {
            m_performBannerLoaded = false;
            // One-shot notice to sibling components. m_bannerLoaded keeps the lasting state for
            // IsBannerLoaded.
            SendMessage("BannerLoaded", SendMessageOptions.RequireReceiver);
        }
        else if (m_performAdClicked)
        {
            m_performAdClicked = false;
        }
        else if (m_performQuit)
        {
            m_performQuit = false;
            StartCoroutine(Quit());
        }
    }

    /// <summary>
    /// Выход из приложения
    /// </summary>
    IEnumerator Quit()
    {
        // t reaches 1 after about 0.3 s of real time. Unscaled time lets this delay finish even
        // when timeScale is 0.
        float t = 0;
        while (t <= 1f)
        {
            t += Time.unscaledDeltaTime / 0.3f;
            yield return 0;
        }
        //запись времени в chash

        PlayerPrefs.SetString("_lastQuitTime", DateTime.UtcNow.Ticks.ToString());

        Application.Quit();
    }
   

    /// <summary>
    /// Задание идентификаторов рекламы
    /// </summary>
    public void InitSdk(string bannerId, string intersistialId)
    {
        AD_BANNER_ID = bannerId;
        AD_INTERSISTIAL_ID = intersistialId;
    }

    /// <summary>
    /// Если полноэкранный баннер загружен
    /// </summary>
    public bool IsFullScreenAdLoaded()
    {
        // False until RequestInterstitial has run and the new object reports a loaded ad.
        if (m_interstitial != null && m_interstitial.IsLoaded())
            return true;
        else
            return false;
    }
    /// <summary>
    /// Если баннер загружен
    /// </summary>
    public bool IsBannerLoaded()
    {
        return m_bannerLoaded;
    }
    /// <summary>
    /// Показать баннер
    /// </summary>
    public void ShowBannerAd()
    {
        // Если баннер есть и он объявлен
        if (m_bannerView != null)
        {
            // Does nothing until RequestBanner has created the view.
            m_bannerView.Show();
        }
    }

    /// <summary>
    /// Спрятать баннер
    /// </summary>
    public void HideBannerAd()
    {
        // Если баннер есть и он объявлен
        if (m_bannerView != null)
        {
            m_bannerView.Hide();
        }
    }
    /// <summary>
    /// запрос на баннер
    /// </summary>
    public void RequestBanner()
    {
        InitBannerObject();
        // Every request replaces the previous banner view, so only one view is live at a time.
        m_bannerView.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// запрос на полноэкранный
    /// </summary>
    public void RequestInterstitial()
    {
        InitInterstitialObject();
        m_interstitial.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// Вывести полноэкранный Баннер
    /// </summary>
    public void ShowFullscreenAd()
    {
        // Throws NullReferenceException if RequestInterstitial was never called or the last one
        // was already closed. Check IsFullScreenAdLoaded first.
        m_interstitial.Show();
    }

    /// <summary>
    /// Ивиниализация полноэкранного объекта
    /// </summary>
    private void InitInterstitialObject()
    {
        // The old object is unsubscribed and destroyed before it is replaced, so a late event from
        // it cannot trigger a second retry or close.
        if (m_interstitial != null)
        {
            m_interstitial.AdLoaded -= HandleInterstitialLoaded;
            m_interstitial.AdFailedToLoad -= HandleInterstitialFailedToLoad;
            m_interstitial.AdOpened -= HandleInterstitialOpened;
            m_interstitial.AdClosing -= HandleInterstitialClosing;
            m_interstitial.AdClosed -= HandleInterstitialClosed;
            m_interstitial.AdLeftApplication -= HandleInterstitialLeftApplication;
            m_interstitial.Destroy();
        }

        m_interstitial = new InterstitialAd(AD_INTERSISTIAL_ID);

        // Подписываемся на события
        m_interstitial.AdLoaded += HandleInterstitialLoaded;
        m_interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        m_interstitial.AdOpened += HandleInterstitialOpened;
        m_interstitial.AdClosing += HandleInterstitialClosing;
        m_interstitial.AdClosed += HandleInterstitialClosed;
        m_interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
    }

    /// <summary>
    /// Инициализация баннерного объекта
    /// </summary>
    private void InitBannerObject()
    {
        // Если баннер есть, сначала удаляем его
        if (m_bannerView != null)
        {
            m_bannerView.AdLoaded -= HandleAdLoaded;
            m_bannerView.AdFailedToLoad -= HandleAdFailedToLoad;
            m_bannerView.AdOpened -= HandleAdOpened;
            m_bannerView.AdClosing -= HandleAdClosing;
            m_bannerView.AdClosed -= HandleAdClosed;
            m_bannerView.AdLeftApplication -= HandleAdLeftApplication;
            m_bannerView.Destroy();
        }

        // A SmartBanner docked at the top of the screen.
        m_bannerView = new BannerView(AD_BANNER_ID, AdSize.SmartBanner, AdPosition.Top);

        // Подписываемся на события
        m_bannerView.AdLoaded += HandleAdLoaded;
        m_bannerView.AdFailedToLoad += HandleAdFailedToLoad;
        m_bannerView.AdOpened += HandleAdOpened;
        m_bannerView.AdClosing += HandleAdClosing;
        m_bannerView.AdClosed += HandleAdClosed;
        m_bannerView.AdLeftApplication += HandleAdLeftApplication;

        // A new view counts as not loaded until its own AdLoaded arrives.
        m_bannerLoaded = false;
    }

    /// <summary>
    /// Создание
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    /// <summary>
    /// Уничтожение рекламы при уничтожениии объекта
    /// </summary>
    private void OnDestroy()
    {
        // Releases the ad objects when this component is destroyed.
        if (m_bannerView != null)
        {
            m_bannerView.Destroy();
        }
        if (m_interstitial != null)
        {
            m_interstitial.Destroy();
        }

        m_bannerView = null;
        m_interstitial = null;
    }

    #region ActionForInterstitialAd

    //Полноэкранный класс

    /// <summary>
    /// Рекламный Баннер загружен
    /// </summary>
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    /// <summary>
    /// Рекламный Баннер не загружен
    /// </summary>
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
        // Handled in Update, which schedules RequestInterstitial in 60 s.
        m_performRerequestInter = true;
    }

    /// <summary>
    /// Рекламный Баннер показан
    /// </summary>
    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    /// <summary>
    /// Рекламный Баннер закрывается
    /// </summary>
    private void HandleInterstitialClosing(object sender, EventArgs args)
    {

        print("HandleInterstitialClosing event received");
    }

    /// <summary>
    /// Рекламный Баннер закрыт
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");

        // Cleanup and AdsClosedCallback happen in the next Update.
        m_performCloseIntersistial = true;
    }

    /// <summary>
    /// Кликнули на баннер
    /// </summary>
    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        m_performAdClicked = true;
        print("HandleInterstitialLeftApplication event received");
    }
    #endregion

    #region ActionForBannerAd

    //баннер


    /// <summary>
    /// Рекламный баннер загружен
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
        // Both flags are set. One holds the lasting state and the other is cleared once Update
        // sends BannerLoaded.
        m_bannerLoaded = true;

        m_performBannerLoaded = true;
    }

    /// <summary>
    /// Рекламный Баннер не загружен
    /// </summary>
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
        m_bannerLoaded = false;
        // Handled in Update, which schedules RequestBanner in 60 s.
        m_performRerequestBanner = true;
    }

    /// <summary>
    /// Рекламный Баннер показан
    /// </summary>
    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    /// <summary>
    /// Рекламный Баннер закрывается
    /// </summary>
    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    /// <summary>
    /// Рекламный Баннер закрыт
    /// </summary>
    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    /// <summary>
    /// Кликнули на баннер
    /// </summary>
    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }
    #endregion
}
