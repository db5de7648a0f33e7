/*
 * Drives the game's scripts on the EngineHost scene, which the constructor clears before every
 * test and which advances only when a test runs frames. Helpers build the objects the scene would
 * join: ad objects, a gift button, a particle pool and an analytics tracker. They set private
 * fields by name with EngineHost.Set before any frame runs. Results are read from component state,
 * CoinsManager, PlayerPrefsAdapter, the tracker's hits and lines written to the console. Console
 * output goes to a StringWriter per test, so the counts that Logged returns never mix tests.
 */
using System;
using System.IO;
using System.Linq;
using SelbeDor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs, through the scripts as the game's scene joins them, on the engine stand-in.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own empty writer.
    /// </summary>
    private readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        // Clearing first keeps objects left by an earlier test from running in this one. It relies
        // on tests never running in parallel.
        EngineHost.Clear();
        Console.SetOut(log);
    }

    /// <summary>
    /// Counts matching lines, not occurrences. Two lines holding "HandleInterstitialLoaded" give 2,
    /// while one line holding it twice gives 1.
    /// </summary>
    private int Logged(string text) => log.ToString().Split('\n').Count(line => line.Contains(text));

    /// <summary>
    /// Runs count frames, each with the given elapsed seconds, so the simulated time is count ×
    /// seconds. For example, Frames(2, 1f) followed by Frames(1, 58f) adds up to 60 seconds.
    /// </summary>
    private static void Frames(int count, float seconds = 0.05f)
    {
        for (int i = 0; i < count; i++)
            EngineHost.RunFrame(seconds);
    }

    private static void ReturnFromBackground()
    {
        // A pause followed by a resume is the app leaving for the background and coming back. The
        // ad tests expect the resume to open a loaded interstitial.
        EngineHost.Pause(true);
        EngineHost.Pause(false);
    }

    private static AdAdapter Ads(string adUnitId = null)
    {
        // Both components sit on one object, and the tests fetch AdMobObject from the returned
        // adapter with GetComponent.
        var ads = new GameObject("Ads");
        ads.AddComponent<AdMobObject>();
        var adapter = ads.AddComponent<AdAdapter>();
        // Null keeps the adapter's own ad unit ids, and any other value replaces both the banner
        // and the interstitial id. The retry test uses this to make both loads fail.
        if (adUnitId != null)
        {
            EngineHost.Set(adapter, "bannerId", adUnitId);
            EngineHost.Set(adapter, "interstitialId", adUnitId);
        }
        return adapter;
    }

    private static GiftForWachingAd Gift(AdAdapter adapter, Transform parent)
    {
        var button = new GameObject("GiftButton");
        button.transform.SetParent(parent);
        var timer = button.AddComponent<TimeFromReboot>();
        // Equal minimum and maximum waits leave no range to pick from.
        // GiftButtonGivesCoinsThenWaits brings the button back with a single 10-second frame.
        EngineHost.Set(timer, "minWaitSeconds", 10f);
        EngineHost.Set(timer, "maxWaitSeconds", 10f);
        var gift = button.AddComponent<GiftForWachingAd>();
        EngineHost.Set(gift, "adAdapter", adapter);
        // 7 is the coin total the gift test expects after one click.
        EngineHost.Set(gift, "coinReward", 7);
        return gift;
    }

    private static MyParticles Particles(Sprite coin)
    {
        var prefab = new GameObject("CoinParticle");
        // The prefab stays inactive and outside the particles object. The tests count only
        // CanvasParticles2 found among that object's children.
        prefab.SetActive(false);
        prefab.AddComponent<Image>();
        prefab.AddComponent<CanvasParticles2>();
        var particles = new GameObject("Particles").AddComponent<MyParticles>();
        for (int i = 0; i < 3; i++)
            new GameObject("Point").transform.SetParent(particles.transform);
        EngineHost.Set(particles, "particle", prefab);
        // The list holds anonymous objects carrying particleEnum and particleSprite, here the coin
        // entry the tests start. The single frame that follows runs before StartParticles is
        // called.
        EngineHost.Set(particles, "particleTypeList", new object[] { new { particleEnum = MyParticles.particleEnum.coin, particleSprite = coin } });
        Frames(1);
        return particles;
    }

    private static GoogleAnalyticsV3 Tracker()
    {
        var analytics = new GameObject("Analytics");
        // The tests read and empty this tracker's hits list directly.
        var tracker = analytics.AddComponent<GoogleAnalyticsV3>();
        analytics.AddComponent<Analytics>();
        return tracker;
    }

    [Fact]
    public void BannerIsRequestedLoadedAndShownOnStart()
    {
        var adMob = Ads().GetComponent<AdMobObject>();
        Assert.False(adMob.IsBannerLoaded());
        // Nothing is loaded before the first frame. One frame is enough for the banner to load and
        // be shown exactly once.
        Frames(1);
        Assert.True(adMob.IsBannerLoaded());
        Assert.Equal(1, Logged("BannerView shown"));
    }

    [Fact]
    public void InterstitialShowsOnReturnAndTheNextIsRequested()
    {
        var adMob = Ads().GetComponent<AdMobObject>();
        Frames(1);
        Assert.True(adMob.IsFullScreenAdLoaded());
        // The return opens the loaded interstitial and leaves none loaded. The next frame logs a
        // second load and has one ready again.
        ReturnFromBackground();
        Assert.Equal(1, Logged("HandleInterstitialOpened"));
        Assert.False(adMob.IsFullScreenAdLoaded());
        Frames(1);
        Assert.Equal(2, Logged("HandleInterstitialLoaded"));
        Assert.True(adMob.IsFullScreenAdLoaded());
    }

    [Fact]
    public void FailedAdLoadsAreRetriedAfterSixtySeconds()
    {
        // At 60 simulated seconds (2 × 1 + 58), each ad type has failed once. The extra 2 seconds
        // bring the total to 62, and by then each has failed a second time.
        Ads("");
        Frames(2, 1f);
        Frames(1, 58f);
        Assert.Equal(1, Logged("HandleFailedToReceiveAd"));
        Assert.Equal(1, Logged("HandleInterstitialFailedToLoad"));
        Frames(1, 2f);
        Assert.Equal(2, Logged("HandleFailedToReceiveAd"));
        Assert.Equal(2, Logged("HandleInterstitialFailedToLoad"));
    }

    [Fact]
    public void UnityAdsInitializeOnStartAndReportAFinishedAd()
    {
        var manager = new GameObject("UnityAdsManager").AddComponent<UnityAdsManager>();
        Assert.False(manager.p_isInitialized);
        Frames(1);
        bool? watched = null;
        // The callback has already run with true before ShowUnityAd returns.
        manager.ShowUnityAd(result => watched = result);
        Assert.True(watched);
    }

    [Fact]
    public void GiftButtonGivesCoinsThenWaits()
    {
        var adapter = Ads();
        new GameObject("UnityAdsManager").AddComponent<UnityAdsManager>();
        var gift = Gift(adapter, new GameObject("Buttons").AddComponent<SpecialButtonActivator>().transform);
        // The button starts inactive, and one frame turns it on. A click and one more frame credit
        // 7 coins and hide it. A 10-second frame then shows it again.
        gift.gameObject.SetActive(false);
        Frames(1);
        Assert.True(gift.gameObject.activeSelf);
        gift.AdButtonClicked();
        Frames(1);
        Assert.Equal(7, CoinsManager.Instance.TotalCoins);
        Assert.False(gift.gameObject.activeSelf);
        Frames(1, 10f);
        Assert.True(gift.gameObject.activeSelf);
    }

    [Fact]
    public void UnfinishedVideoGivesNoCoins()
    {
        // This scene has no UnityAdsManager and the button has no parent. The click credits no
        // coins.
        var gift = Gift(Ads(), null);
        Frames(1);
        gift.AdButtonClicked();
        Assert.Equal(0, CoinsManager.Instance.TotalCoins);
    }

    [Fact]
    public void CoinParticlesTakeTheSpriteAndShowTheNumberAsked()
    {
        var coin = new Sprite();
        var particles = Particles(coin);
        // After three frames, three CanvasParticles2 are live. Every Image among the children,
        // inactive ones included, holds the coin sprite.
        particles.StartParticles(MyParticles.particleEnum.coin, 3);
        Frames(3);
        Assert.Equal(3, particles.GetComponentsInChildren<CanvasParticles2>().Length);
        Assert.All(particles.GetComponentsInChildren<Image>(true), image => Assert.Same(coin, image.sprite));
    }

    [Fact]
    public void CoinParticlesStopWhenThePoolRunsOut()
    {
        var particles = Particles(new Sprite());
        // Ten are asked for, but only four are live after three frames. Three 1-second frames
        // later, none remain.
        particles.StartParticles(MyParticles.particleEnum.coin, 10);
        Frames(3);
        Assert.Equal(4, particles.GetComponentsInChildren<CanvasParticles2>().Length);
        Frames(3, 1f);
        Assert.Empty(particles.GetComponentsInChildren<CanvasParticles2>());
    }

    [Fact]
    public void TriggerReachesEveryAnimatorOfTheAvatarBody()
    {
        var body = new GameObject("AvatarBody").AddComponent<AvatarBody>();
        var animators = new[] { new GameObject("Head").AddComponent<Animator>(), new GameObject("Legs").AddComponent<Animator>() };
        EngineHost.Set(body, "animatorArray", animators);
        var visual = new GameObject("Player").AddComponent<PlayerVisual>();
        EngineHost.Set(visual, "avatarBody", body);
        var playerAnimator = visual.gameObject.AddComponent<PlayerAnimator>();
        EngineHost.Set(playerAnimator, "playerVisual", visual);
        // One trigger through PlayerAnimator reaches each of the two AvatarBody animators exactly
        // once, under the name jumpLeft.
        playerAnimator.SetTrigger(PlayerAnimator.PlayerAnim.JumpLeft);
        Assert.All(animators, animator => Assert.Equal(new[] { "jumpLeft" }, animator.triggers));
    }

    /// <summary>The formula, then the distance clamped to 0..maxSessionDistance and the skill to 0..1.</summary>
    [Theory]
    [InlineData(0.5f, 0.4f, 0.4f, 15, 0.5f)]
    [InlineData(0f, 0.5f, 0f, 40, 0.5f)]
    [InlineData(0.5f, 0.5f, 0.4f, -10, 0.2f)]
    [InlineData(1f, 0.5f, 0.9f, 20, 1f)]
    public void SessionSummaryUpdatesPlayerSkill(float skillRatio, float distanceRatio, float skill, int distance, float expected)
    {
        // A calculator of an earlier scene, destroyed, no longer takes part.
        var earlier = new GameObject("PlayerSkill").AddComponent<PlayerSkillCalculator>();
        Frames(1);
        UnityEngine.Object.Destroy(earlier.gameObject);
        var calculator = new GameObject("PlayerSkill").AddComponent<PlayerSkillCalculator>();
        // The rows agree with skill × skillRatio + distanceRatio × distance / 20, with distance
        // clamped. Row one gives 0.2 + 0.3 = 0.5. In row three, -10 clamps to 0, leaving 0.4 × 0.5
        // = 0.2. Row four gives 0.9 + 0.5 and clamps to 1.
        EngineHost.Set(calculator, "playerSkillRatio", skillRatio);
        EngineHost.Set(calculator, "sessionDistanceRatio", distanceRatio);
        // The stored skill is set before the calculator's first frame. EndSession reads
        // SessionInfo's distance and writes the new skill back.
        PlayerPrefsAdapter.PlayerSkill = skill;
        Frames(1);
        SessionInfo.Instance.SessionDistance = distance;
        GameManager.EndSession();
        Assert.Equal(expected, PlayerPrefsAdapter.PlayerSkill, 4);
    }

    [Fact]
    public void CustomEventIsQueuedWithExperimentDimensionsAndDispatched()
    {
        var tracker = Tracker();
        // These static values ride on the event as cd1, cm1 and cm2, ahead of the event's own
        // fields.
        GTMParameters.ExperimentKey = "B";
        GTMParameters.ContainerVersion = 3;
        GTMParameters.SectionDifficultyVersion = 7;
        Analytics.AnalyticsLabelCustom.LogEvent("Game", "Finish", "Level", 5);
        // The hit waits in the tracker until DispatchHits empties the queue and writes the hit to
        // the console.
        Assert.Equal("t=event&cd1=B&cm1=3&cm2=7&ec=Game&ea=Finish&el=Level&ev=5", tracker.hits.Single());
        Analytics.DispatchHits();
        Assert.Empty(tracker.hits);
        Assert.Equal(1, Logged("ec=Game&ea=Finish"));
    }

    [Fact]
    public void InappAvatarEventsLogTheirPlatform()
    {
        var tracker = Tracker();
        Inapps.iOS.Avatar.LogEvent("Knight");
        Inapps.Android.Avatar.LogEvent("Ninja");
        // Each platform logs under its own action name, with value 0, in call order.
        Assert.Collection(tracker.hits,
            hit => Assert.EndsWith("&ec=Inapps&ea=iOS&el=Knight&ev=0", hit),
            hit => Assert.EndsWith("&ec=Inapps&ea=Android&el=Ninja&ev=0", hit));
    }

    /// <summary>The store-page click blocks the interstitial of the next return only.</summary>
    [Fact]
    public void StorePageButtonLogsOpensAndBlocksOneReturnsInterstitial()
    {
        var adapter = Ads();
        var tracker = Tracker();
        var button = new GameObject("SiteButton").AddComponent<TelreNexSiteButton>();
        EngineHost.Set(button, "adAdapter", adapter);
        Frames(1);
        // The press queues a UrlClicks hit and opens the store URL. Only the first return after it
        // skips the interstitial; the second return opens one.
        button.OnTelreNexSiteButtonPressed();
        Assert.Contains("&ec=UrlClicks&ea=CyneNorGooglePlay&", tracker.hits.Single());
        Assert.Equal(1, Logged("Application.OpenURL https://play.google.com/store/"));
        ReturnFromBackground();
        Assert.Equal(0, Logged("HandleInterstitialOpened"));
        ReturnFromBackground();
        Assert.Equal(1, Logged("HandleInterstitialOpened"));
    }

    [Theory]
    [InlineData(5, "Intervals.00.   -inf - 9")]
    [InlineData(15, "Intervals.02.   10 - 19")]
    [InlineData(20, "Intervals.03.   20")]
    [InlineData(60, "Intervals.04.   50-inf")]
    public void IntervalsLabelNamesTheBucket(int value, string label)
    {
        var tracker = Tracker();
        // With bounds 10, 20, 21 and 50, 15 lies below 20 and gets 10 - 19. 20 lies below 21 and
        // gets the single-value 20 bucket. 60 lies past 50 and gets 50-inf.
        Analytics.AnalyticsLabelIntervals.LogEvent("Game", "Distance", new[] { 10, 20, 21, 50 }, value);
        Assert.EndsWith("&el=" + label + "&ev=" + value, tracker.hits.Single());
    }

    [Fact]
    public void DistributionLabelsEveryBucketReached()
    {
        var tracker = Tracker();
        // 5 lies below the first bound and logs nothing. 20 logs one hit each for the 10 - 19 and
        // 20 buckets.
        Analytics.AnalyticsLabelDistribution.LogEvent("Game", "Distance", new[] { 10, 20, 21, 50 }, 5);
        Assert.Empty(tracker.hits);
        Analytics.AnalyticsLabelDistribution.LogEvent("Game", "Distance", new[] { 10, 20, 21, 50 }, 20);
        Assert.Collection(tracker.hits,
            hit => Assert.EndsWith("&el=Distribution.01.   10 - 19&ev=20", hit),
            hit => Assert.EndsWith("&el=Distribution.02.   20&ev=20", hit));
    }

    [Fact]
    public void HistogramLabelsTheBucketAndRefusesNegativeValues()
    {
        var tracker = Tracker();
        // The third argument acts as the bucket width. 37 with width 10 is bucket 3, 30 - 39, and
        // 5 with width 1 is bucket 5. -1 adds no hit and writes one error line.
        Analytics.AnalyticsLabelHistogram.LogEvent("Game", "Coins", 10, 37);
        Analytics.AnalyticsLabelHistogram.LogEvent("Game", "Coins", 1, 5);
        Analytics.AnalyticsLabelHistogram.LogEvent("Game", "Coins", 10, -1);
        Assert.Collection(tracker.hits,
            hit => Assert.EndsWith("&el=Histogram.03.   30 - 39&ev=37", hit),
            hit => Assert.EndsWith("&el=Histogram.05.   5&ev=5", hit));
        Assert.Equal(1, Logged("Error: AnalyticsLabelHistogram negative value"));
    }
}
