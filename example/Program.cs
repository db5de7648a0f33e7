// The engine's part and no more: builds the objects as the game's scene would, then runs frames
// and does what the player and the device would. All that it prints is computed by src/ (and the
// stand-ins of stubs/ write their own lines).
using System;
using SelbeDor;
using UnityEngine;
using UnityEngine.UI;

// AdAdapter's Start finds AdMobObject with GetComponent, so both belong on this one GameObject.
var ads = new GameObject("Ads");
var adMob = ads.AddComponent<AdMobObject>();
var adAdapter = ads.AddComponent<AdAdapter>();
new GameObject("UnityAdsManager").AddComponent<UnityAdsManager>();

var particlePrefab = new GameObject("CoinParticle");
// Made inactive before its components are added, so the template's CanvasParticles2 is never
// enabled or updated, and copies made with Instantiate start inactive too.
particlePrefab.SetActive(false);
particlePrefab.AddComponent<Image>();
particlePrefab.AddComponent<CanvasParticles2>();
var myParticles = new GameObject("Particles").AddComponent<MyParticles>();
for (int i = 0; i < 3; i++)
{
    var point = new GameObject("Point" + i);
    point.transform.position = new Vector3(100 * i, 0, 0);
    point.transform.SetParent(myParticles.transform);
}
EngineHost.Set(myParticles, "particle", particlePrefab);
// The object[] becomes a list of the field's element type, and the anonymous object's properties
// fill the entry's fields of the same names.
EngineHost.Set(myParticles, "particleTypeList", new object[] { new { particleEnum = MyParticles.particleEnum.coin, particleSprite = new Sprite() } });

var buttons = new GameObject("SpecialButtons").AddComponent<SpecialButtonActivator>();
var giftButton = new GameObject("GiftButton");
giftButton.transform.SetParent(buttons.transform);
// GiftButton sits under SpecialButtons, whose Update, each frame, shows only the first ready
// IsReadyAble child and hides the others.
giftButton.AddComponent<TimeFromReboot>();
var gift = giftButton.AddComponent<GiftForWachingAd>();
EngineHost.Set(gift, "adAdapter", adAdapter);
EngineHost.Set(gift, "coinReward", 20);

var avatarBody = new GameObject("AvatarBody").AddComponent<AvatarBody>();
EngineHost.Set(avatarBody, "animatorArray", new[] { new GameObject("Head").AddComponent<Animator>(), new GameObject("Legs").AddComponent<Animator>() });
var playerVisual = new GameObject("Player").AddComponent<PlayerVisual>();
EngineHost.Set(playerVisual, "avatarBody", avatarBody);
var playerAnimator = playerVisual.gameObject.AddComponent<PlayerAnimator>();
EngineHost.Set(playerAnimator, "playerVisual", playerVisual);

var skill = new GameObject("PlayerSkill").AddComponent<PlayerSkillCalculator>();
EngineHost.Set(skill, "playerSkillRatio", 0.5f);
EngineHost.Set(skill, "sessionDistanceRatio", 0.5f);
new GameObject("SessionInfo").AddComponent<SessionInfo>();

var analytics = new GameObject("Analytics");
analytics.AddComponent<GoogleAnalyticsV3>();
analytics.AddComponent<Analytics>();

var siteButton = new GameObject("SiteButton").AddComponent<TelreNexSiteButton>();
EngineHost.Set(siteButton, "adAdapter", adAdapter);

void Frames(int count)
{
    for (int i = 0; i < count; i++)
        EngineHost.RunFrame(0.05f);
}

Console.WriteLine("== start");
// The first frame runs Start on every live behaviour, which is where AdAdapter requests the banner
// and the interstitial.
Frames(2);
Console.WriteLine("banner loaded: " + adMob.IsBannerLoaded() + ", interstitial loaded: " + adMob.IsFullScreenAdLoaded());

Console.WriteLine("== leave the app and come back");
// AdAdapter ignores the pause and acts only on the return; it requests a new interstitial when
// AdsClosedCallback reaches it.
EngineHost.Pause(true);
EngineHost.Pause(false);
Frames(1);
Console.WriteLine("interstitial loaded again: " + adMob.IsFullScreenAdLoaded());

Console.WriteLine("== press the gift button");
// TotalCoins reads PlayerPrefs, so it is 0 until some value is stored.
Console.WriteLine("gift button shown: " + giftButton.activeSelf + ", coins: " + CoinsManager.Instance.TotalCoins);
gift.AdButtonClicked();
// One frame lets SpecialButtonActivator check readiness again before the button's state is
// printed.
Frames(1);
Console.WriteLine("coins: " + CoinsManager.Instance.TotalCoins + ", gift ready: " + gift.IsReady() + ", gift button shown: " + giftButton.activeSelf);

Console.WriteLine("== coin particles");
myParticles.StartParticles(MyParticles.particleEnum.coin, 3);
Frames(3);
// Only active particles are counted; three 0.05 s frames age each one 0.15 s, short of the default
// 1 s lifetime, so none has hidden itself by age yet.
Console.WriteLine("particles shown: " + myParticles.GetComponentsInChildren<CanvasParticles2>().Length);

Console.WriteLine("== player animation");
playerAnimator.SetTrigger(PlayerAnimator.PlayerAnim.Happy);
foreach (var animator in avatarBody.animatorArray)
    Console.WriteLine(animator.gameObject.name + " triggers: " + string.Join(", ", animator.triggers));

Console.WriteLine("== session ends at distance 15");
SessionInfo.Instance.SessionDistance = 15;
// EndSession only raises OnSessionSummary; PlayerSkill reads 0 unless some value was stored.
GameManager.EndSession();
Console.WriteLine("player skill: " + PlayerPrefsAdapter.PlayerSkill);

Console.WriteLine("== analytics session and an in-app avatar event");
Analytics.StartSession();
Inapps.Android.Avatar.LogEvent("Knight");

Console.WriteLine("== press the store-page button and come back");
// On this return AdAdapter skips the interstitial only if BlockBGAds was called since the last
// return, and it shows the banner either way.
siteButton.OnTelreNexSiteButtonPressed();
EngineHost.Pause(true);
EngineHost.Pause(false);
Frames(1);

Console.WriteLine("== dispatch the analytics hits");
Analytics.DispatchHits();
