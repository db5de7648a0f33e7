// Stand-in for the Google Analytics v3 plugin, whose server can't be reached: each hit is built
// from its fields and queued, and DispatchHits writes the queue out with Debug.Log.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public readonly Queue<string> hits = new Queue<string>();

    public void Init() => Debug.Log("GoogleAnalyticsV3 initialized");

    public void StartSession() => hits.Enqueue("t=screenview&sc=start");

    public void LogEvent(EventHitBuilder builder) => hits.Enqueue(builder.Build());

    public void LogItem(string transID, string name, string sku, string category, double price, long quantity) =>
        hits.Enqueue("t=item&ti=" + transID + "&in=" + name + "&ic=" + sku + "&iv=" + category + "&ip=" + price + "&iq=" + quantity);

    public void DispatchHits()
    {
        // Each hit is written once, in the order it was queued, and then dropped, so a second call
        // prints nothing new; the plugin sends them instead.
        while (hits.Count > 0)
            Debug.Log("GoogleAnalyticsV3 hit " + hits.Dequeue());
    }
}

public class EventHitBuilder
{
    private readonly List<string> fields = new List<string> { "t=event" };

    private EventHitBuilder Add(string key, object value)
    {
        fields.Add(key + "=" + value);
        return this;
    }

    public EventHitBuilder SetEventCategory(string category) => Add("ec", category);
    public EventHitBuilder SetEventAction(string action) => Add("ea", action);
    public EventHitBuilder SetEventLabel(string label) => Add("el", label);
    public EventHitBuilder SetEventValue(long value) => Add("ev", value);
    public EventHitBuilder SetCustomDimension(int index, string value) => Add("cd" + index, value);
    public EventHitBuilder SetCustomMetric(int index, string value) => Add("cm" + index, value);

    internal string Build() => string.Join("&", fields);
}
