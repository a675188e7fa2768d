// Stand-in for the AdMob ad service (not its code): no ad is fetched or shown, each ad is a line in
// the log, and a rewarded video reports back after its length in game time that it was watched.
using System;
using System.Collections;
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
    private const float VideoLength = 15f;

    public void ShowInterstitial() => Debug.Log("AdMob: interstitial shown");

    public void ShowRewardVideo(Action onWatched) => StartCoroutine(PlayRewardVideo(onWatched));

    private IEnumerator PlayRewardVideo(Action onWatched)
    {
        Debug.Log("AdMob: rewarded video started");
        yield return new WaitForSeconds(VideoLength);
        Debug.Log("AdMob: rewarded video watched to the end");
        onWatched();
    }
}
