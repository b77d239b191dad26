/*
 * Sends Unity Analytics custom events, each with a one-entry payload: opens of the more-games
 * screen and store links under "MoreGamesEvents", and in-menu ad views under "AdsCustomEvents".
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine;

public class AnalyticsManager : Singleton<AnalyticsManager>
{
    protected override void Awake()
    {
        base.Awake();
        // Keeps the single instance alive across scene loads so events can be sent from any scene.
        DontDestroyOnLoad(this);
    }

    public void OpenMoreGamesCustomEvent()
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>()
        {
            { "openMoreGames", true }
        };

        Analytics.CustomEvent("MoreGamesEvents", eventData);
    }

    public void OpenPlayStoreCustomEvent(string downloadLink)
    {
        // The link is sent unchanged as the payload value.
        Dictionary<string, object> eventData = new Dictionary<string, object>()
        {
            { "downloadGameLink", downloadLink }
        };

        Analytics.CustomEvent("MoreGamesEvents", eventData);
    }

    public void ShowAdCustomEvent()
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>()
        {
            { "showAdInMenu", true }
        };

        Analytics.CustomEvent("AdsCustomEvents", eventData);
    }
}
