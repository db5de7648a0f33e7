namespace SelbeDor.Social
{
    public class UrlClicks : Analytics.AnalyticsCategory<UrlClicks>
    {
        public class CyneNorGooglePlay : Analytics.AnalyticsAction<UrlClicks.CyneNorGooglePlay>
        {
            public static void LogEvent()
            {
                // Sends category "UrlClicks", action "CyneNorGooglePlay", the action's name as label and value 0.
                Analytics.AnalyticsLabel<UrlClicks.CyneNorGooglePlay>.LogEvent(Analytics.AnalyticsCategory<UrlClicks>.CategoryName, Analytics.AnalyticsAction<UrlClicks.CyneNorGooglePlay>.ActionName);
            }
        }
    }
}
