// Stand-in for the SocialConnector plug-in, the phone's share sheet (not its code): it writes what
// would be shared to the log.
using System.IO;
using UnityEngine;

public static class SocialConnector
{
    public static void Share(string text, string url, string imagePath) =>
        Debug.Log("Share: " + text + " | " + url + " | " + imagePath + " (" + new FileInfo(imagePath).Length + " bytes)");
}
