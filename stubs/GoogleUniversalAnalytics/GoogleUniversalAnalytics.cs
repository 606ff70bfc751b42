// Stand-in for the Google Universal Analytics plug-in (global namespace): builds Measurement Protocol hits and
// logs one line per hit ("analytics <hit>") instead of sending them over the network.
using System;
using System.Text;

public class GoogleUniversalAnalytics
{
    public enum GoogleAnalyticsRequestType
    {
        ANALYTICS_REQUEST_NORMAL,
        ANALYTICS_REQUEST_OFFLINE_CACHE,
        ANAYLTICS_REQUEST_DEBUG_VALIDATIOR
    }

    public delegate void RequestSendHandler(string request, GoogleAnalyticsRequestType requestType);

    /// <summary>Raised for each hit handed on (here: logged).</summary>
    public static event RequestSendHandler OnRequestSend;

    public string trackingID = "";
    public string clientID = Guid.NewGuid().ToString();
    public string appName = "";
    public string appVersion = "";

    /// <summary>Hits waiting in the offline cache: none, every hit is logged at once.</summary>
    public int remainingEntriesInOfflineCache { get { return 0; } }

    /// <summary>An event hit; value below zero means no value.</summary>
    public void sendEventHit(string eventCategory, string eventAction, string eventLabel, int eventValue)
    {
        StringBuilder hit = Hit("event").Param("ec", eventCategory).Param("ea", eventAction).Param("el", eventLabel);
        if (eventValue >= 0)
        {
            hit.Param("ev", eventValue.ToString());
        }
        Record(hit);
    }

    /// <summary>A screen view hit.</summary>
    public void sendAppScreenHit(string screenName)
    {
        Record(Hit("screenview").Param("cd", screenName));
    }

    private StringBuilder Hit(string type)
    {
        return new StringBuilder("v=1").Param("tid", trackingID).Param("cid", clientID).Param("t", type)
            .Param("an", appName).Param("av", appVersion);
    }

    private void Record(StringBuilder hit)
    {
        string request = hit.ToString();
        UnityEngine.Debug.Log("analytics " + request);
        if (OnRequestSend != null)
        {
            OnRequestSend(request, GoogleAnalyticsRequestType.ANALYTICS_REQUEST_NORMAL);
        }
    }
}

internal static class GoogleUniversalAnalyticsParams
{
    internal static StringBuilder Param(this StringBuilder hit, string name, string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            hit.Append('&').Append(name).Append('=').Append(Uri.EscapeDataString(value));
        }
        return hit;
    }
}
