/*
 * Logs an in-app avatar event with category "Inapps", action "iOS" or "Android" taken from the
 * nested type names, the avatar name as label and value 0.
 */
namespace SelbeDor
{
    public class Inapps : Analytics.AnalyticsCategory<Inapps>
    {
        /// <summary>
        /// Type.Name of a nested type omits its enclosing type, so ActionName here is just "iOS".
        /// </summary>
        public class iOS : Analytics.AnalyticsAction<Inapps.iOS>
        {
            public class Avatar : Analytics.AnalyticsLabelCustom
            {
                public static void LogEvent(string avatarName)
                {
                    Analytics.AnalyticsLabelCustom.LogEvent(Analytics.AnalyticsCategory<Inapps>.CategoryName, Analytics.AnalyticsAction<Inapps.iOS>.ActionName, avatarName);
                }
            }
        }

        public class Android : Analytics.AnalyticsAction<Inapps.Android>
        {
            public class Avatar : Analytics.AnalyticsLabelCustom
            {
                public static void LogEvent(string avatarName)
                {
                    Analytics.AnalyticsLabelCustom.LogEvent(Analytics.AnalyticsCategory<Inapps>.CategoryName, Analytics.AnalyticsAction<Inapps.Android>.ActionName, avatarName);
                }
            }
        }
    }
}
