using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Store events for Unity Analytics: the category names the event, action and label ride along.
/// </summary>
public class UnityAnalyticsManager
{
    public static readonly UnityAnalyticsManager Instance = new UnityAnalyticsManager();

    public void PostAnalytics(string category, string action, string label)
    {
        Analytics.CustomEvent(category, new Dictionary<string, object> { { "action", action }, { "label", label } });
    }
}
