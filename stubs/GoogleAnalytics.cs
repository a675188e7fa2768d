// Stand-in for the Google Analytics plug-in (not its code): each hit is one line in the log;
// nothing is sent.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics instance;

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title) => Debug.Log("GoogleAnalytics screen: " + title);
    public void LogEvent(string category, string action) => Debug.Log("GoogleAnalytics event: " + category + " / " + action);
}
