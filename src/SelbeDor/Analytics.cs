/*
 * Wraps a GoogleAnalyticsV3 component behind static calls and builds event hits for it. Every
 * event carries the experiment key and two version values from GTMParameters as a custom dimension
 * and metrics, then a category, action, label and value. Category, action and label names can come
 * from type names through the generic helpers, and the Intervals, Distribution and Histogram
 * classes turn a number into a range label. The static tracker is set in Awake, so every static
 * call needs that Awake to have run first.
 */
using UnityEngine;

namespace SelbeDor
{
    public class Analytics : MonoBehaviour
    {
        /// <summary>
        /// Static so the static helpers reach the tracker; each Awake on an Analytics object
        /// assigns it again.
        /// </summary>
        private static GoogleAnalyticsV3 googleAnalyticsV3;

        private void Awake()
        {
            googleAnalyticsV3 = GetComponent<GoogleAnalyticsV3>();
            googleAnalyticsV3.Init();
        }

        public static void StartSession()
        {
            googleAnalyticsV3.StartSession();
        }

        public static void DispatchHits()
        {
            googleAnalyticsV3.DispatchHits();
        }

        public static void LogItem(string transID, string name, string sku, string category, double price, long quantity)
        {
            googleAnalyticsV3.LogItem(transID, name, sku, category, price, quantity);
        }

        public class AnalyticsBuilder
        {
            /// <summary>
            /// Static fields declared in AnalyticsBuilder are shared by every derived helper, so
            /// the GTM values are cached once for all of them.
            /// </summary>
            private static string experimentKey;
            private static string containerVersion;
            private static string sectionDifficultyVersion;

            /// <summary>
            /// Событие с параметрами эксперимента
            /// </summary>
            public static EventHitBuilder buildEvent()
            {
                GetGTMParameters();
                return new EventHitBuilder()
                    .SetCustomDimension(1, experimentKey)
                    .SetCustomMetric(1, containerVersion)
                    .SetCustomMetric(2, sectionDifficultyVersion);
            }

            private static void GetGTMParameters()
            {
                // Values are read again only while one of them is null; once all three are set
                // they are never refreshed.
                if (experimentKey == null || containerVersion == null || sectionDifficultyVersion == null)
                {
                    experimentKey = GTMParameters.ExperimentKey;
                    containerVersion = GTMParameters.ContainerVersion.ToString();
                    sectionDifficultyVersion = GTMParameters.SectionDifficultyVersion.ToString();
                }
            }
        }

        public class AnalyticsCategory<Category> : AnalyticsBuilder
        {
            public static string CategoryName
            {
                get { return typeof(Category).Name; }
            }
        }

        public class AnalyticsAction<Action> : AnalyticsBuilder
        {
            public static string ActionName
            {
                get { return typeof(Action).Name; }
            }
        }

        public class AnalyticsLabelIntervals : AnalyticsLabel<AnalyticsLabelIntervals>
        {
            /// <summary>
            /// Labels value by the first bucket it falls below. With buckets {10, 20, 50}: 15 gives
            /// order 2 and "10 - 19", 60 keeps the default order 3 and "50-inf", and 5 ends as
            /// "Intervals.00.   -inf - 9". buckets needs at least one entry, since the default
            /// label and the final check both index it.
            /// </summary>
            public static void LogEvent(string categoryName, string actionName, int[] buckets, int value)
            {
                int lowerBound = 0;
                string label = "Intervals." + CommonMethods.GetSelbeDorOrder(buckets.Length) + ".   " + buckets[buckets.Length - 1].ToString() + "-inf";
                for (int i = 0; i < buckets.Length; i++)
                {
                    if (value < buckets[i])
                    {
                        int rangeStart = lowerBound;
                        int rangeEnd = buckets[i] - 1;
                        // A one-wide bucket, such as lowerBound 19 and bucket 20, prints just
                        // "19".
                        string range = rangeStart != rangeEnd ? rangeStart.ToString() + " - " + rangeEnd.ToString() : rangeStart.ToString();
                        label = "Intervals." + CommonMethods.GetSelbeDorOrder(i + 1) + ".   " + range;
                        break;
                    }
                    lowerBound = buckets[i];
                }
                if (value < buckets[0])
                {
                    label = "Intervals.00.   -inf - " + (buckets[0] - 1).ToString();
                }
                googleAnalyticsV3.LogEvent(buildEvent().SetEventCategory(categoryName).SetEventAction(actionName).SetEventLabel(label).SetEventValue(value));
            }
        }

        public class AnalyticsLabelDistribution : AnalyticsLabel<AnalyticsLabelDistribution>
        {
            /// <summary>
            /// Logs one event per bucket that value reaches, not one in total. With buckets {10,
            /// 20, 50} and value 25, two events go out, labelled "10 - 19" and "20 - 49"; value 5
            /// sends none, and the last bucket's label is open-ended, "50-inf".
            /// </summary>
            public static void LogEvent(string categoryName, string actionName, int[] buckets, int value)
            {
                string label = string.Empty;
                for (int i = 0; i < buckets.Length; i++)
                {
                    if (value >= buckets[i])
                    {
                        if (i == buckets.Length - 1)
                        {
                            label = "Distribution." + CommonMethods.GetSelbeDorOrder(i + 1) + ".   " + buckets[i].ToString() + "-inf";
                        }
                        else
                        {
                            int rangeStart = buckets[i];
                            int rangeEnd = buckets[i + 1] - 1;
                            string range = rangeStart != rangeEnd ? rangeStart.ToString() + " - " + rangeEnd.ToString() : rangeStart.ToString();
                            label = "Distribution." + CommonMethods.GetSelbeDorOrder(i + 1) + ".   " + range;
                        }
                        googleAnalyticsV3.LogEvent(buildEvent().SetEventCategory(categoryName).SetEventAction(actionName).SetEventLabel(label).SetEventValue(value));
                    }
                }
            }
        }

        public class AnalyticsLabelHistogram : AnalyticsLabel<AnalyticsLabelHistogram>
        {
            public static void LogEvent(string categoryName, string actionName, int bucketLength, int value)
            {
                // Negative values are reported as an error and no event is sent.
                if (value < 0)
                {
                    Debug.LogError("AnalyticsLabelHistogram negative value");
                    return;
                }
                // Integer division floors to the bucket: bucketLength 10 and value 37 give "30 -
                // 39" with the order taken from 3, and bucketLength 1 gives a single number.
                // bucketLength zero throws DivideByZeroException.
                int rangeStart = value / bucketLength * bucketLength;
                int rangeEnd = (value / bucketLength + 1) * bucketLength - 1;
                string range = rangeStart != rangeEnd ? rangeStart.ToString() + " - " + rangeEnd.ToString() : rangeStart.ToString();
                string label = "Histogram." + CommonMethods.GetSelbeDorOrder(value / bucketLength) + ".   " + range;
                googleAnalyticsV3.LogEvent(buildEvent().SetEventCategory(categoryName).SetEventAction(actionName).SetEventLabel(label).SetEventValue(value));
            }
        }

        /// <summary>
        /// Generic on the deriving type, so LabelName is that type's name, for example
        /// "AnalyticsLabelIntervals".
        /// </summary>
        public class AnalyticsLabel<Label> : AnalyticsBuilder
        {
            public static string LabelName
            {
                get { return typeof(Label).Name; }
            }

            public static void LogEvent(string categoryName, string actionName, int value)
            {
                googleAnalyticsV3.LogEvent(buildEvent().SetEventCategory(categoryName).SetEventAction(actionName).SetEventLabel(LabelName).SetEventValue(value));
            }

            /// <summary>
            /// Without a value the event is sent with value 0.
            /// </summary>
            public static void LogEvent(string categoryName, string actionName)
            {
                LogEvent(categoryName, actionName, 0);
            }
        }

        /// <summary>
        /// Takes the label as a string instead of a type name.
        /// </summary>
        public class AnalyticsLabelCustom : AnalyticsBuilder
        {
            public static void LogEvent(string categoryName, string actionName, string labelName, int value)
            {
                googleAnalyticsV3.LogEvent(buildEvent().SetEventCategory(categoryName).SetEventAction(actionName).SetEventLabel(labelName).SetEventValue(value));
            }

            public static void LogEvent(string categoryName, string actionName, string labelName)
            {
                LogEvent(categoryName, actionName, labelName, 0);
            }
        }
    }
}
