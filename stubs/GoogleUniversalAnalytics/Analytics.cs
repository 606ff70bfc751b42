// Stand-in for the Google Universal Analytics plug-in's Analytics component (global namespace): holds the
// shared GoogleUniversalAnalytics instance and configures it from its fields.
using UnityEngine;

public class Analytics : MonoBehaviour
{
    /// <summary>The shared tracker.</summary>
    public static GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();

    public string trackingID = "";
    public string appName = "";
    public string appVersion = "";

    private void Awake()
    {
        gua.trackingID = trackingID;
        gua.appName = appName;
        gua.appVersion = appVersion;
    }
}
