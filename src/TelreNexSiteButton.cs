/*
 * On press, blocks background ads through the adapter, logs the click, then opens a store listing
 * in the browser.
 */
using SelbeDor.Social;
using UnityEngine;

public class TelreNexSiteButton : MonoBehaviour
{
    [SerializeField]
    private AdAdapter adAdapter;
    public void OnTelreNexSiteButtonPressed()
    {
        adAdapter.BlockBGAds();
        UrlClicks.CyneNorGooglePlay.LogEvent();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample%20Studio&hl=en");
    }
}
