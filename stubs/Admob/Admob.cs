// Stand-in for the Admob ad plug-in (not its code): no ad is fetched; the banner and the
// interstitial raise the events that a served ad would.
using System;
using UnityEngine;

public class AdmobAd
{
	static AdmobAd instance;
	bool interstitialLoaded;

	public static AdmobAd Instance() => instance ??= new AdmobAd();

	public void ShowBannerAd()
	{
		AdmobAdAgent.OnReceiveAd?.Invoke();
		AdmobAdAgent.OnAdShown?.Invoke();
	}

	public void HideBannerAd() => AdmobAdAgent.OnAdHidden?.Invoke();

	public void LoadInterstitialAd(bool show)
	{
		interstitialLoaded = true;
		AdmobAdAgent.OnReceiveAdInterstitial?.Invoke();
	}

	// A loaded interstitial shows and is closed at once.
	public void ShowInterstitialAd()
	{
		if (!interstitialLoaded)
		{
			AdmobAdAgent.OnFailedToReceiveAdInterstitial?.Invoke("no interstitial loaded");
			return;
		}
		interstitialLoaded = false;
		AdmobAdAgent.OnPresentScreenInterstitial?.Invoke();
		AdmobAdAgent.OnDismissScreenInterstitial?.Invoke();
	}
}

public static class AdmobAdAgent
{
	public static Action OnReceiveAd, OnPresentScreen, OnDismissScreen, OnLeaveApplication;
	public static Action<string> OnFailedToReceiveAd, OnFailedToReceiveAdInterstitial;
	public static Action OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial, OnLeaveApplicationInterstitial;
	public static Action OnAdShown, OnAdHidden;

	// The first object is kept across scene loads; a later one is destroyed.
	public static void RetainGameObject(ref bool found, GameObject gameObject)
	{
		if (found)
		{
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		found = true;
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}
}

public class JavaAdmobListener : MonoBehaviour
{
	public void OnReceiveAdInterstitial() => Debug.Log("Java: interstitial received");
	public void OnFailedToReceiveAdInterstitial(string err) => Debug.Log("Java: interstitial failed: " + err);
	public void OnPresentScreenInterstitial() => Debug.Log("Java: interstitial shown");
	public void OnDismissScreenInterstitial() => Debug.Log("Java: interstitial closed");
	public void OnLeaveApplicationInterstitial() => Debug.Log("Java: left for the interstitial");
	public void OnAdShown() => Debug.Log("Java: ad shown");
	public void OnAdHidden() => Debug.Log("Java: ad hidden");
}
