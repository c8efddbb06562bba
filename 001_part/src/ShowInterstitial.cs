/*
 * A frame after start, loads an interstitial ad; if ShowAd is set, it shows the ad the next frame
 * and loads another three seconds later.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ShowInterstitial : MonoBehaviour
{
    public bool ShowAd = true;

    public virtual IEnumerator Start()
    {
        yield return null;
        AdmobAd.Instance().LoadInterstitialAd(true);
        if (ShowAd)
        {
            yield return null;
            AdmobAd.Instance().ShowInterstitialAd();
            yield return new WaitForSeconds(3f);
            AdmobAd.Instance().LoadInterstitialAd(true);
        }
    }
}
