/*
 * A Unity component that listens to the static ad events of AdmobAdAgent while it is enabled. It
 * logs each event when debug is set, and passes interstitial and shown/hidden events on to an
 * optional JavaListener. Awake hands the game object and a shared static flag to
 * AdmobAdAgent.RetainGameObject, then calls AdmobAd.Instance(). Handlers are added in OnEnable and
 * removed in OnDisable with the same set.
 */
using UnityEngine;

public class AdmobAdListener : MonoBehaviour 
{
	/// <summary>
	/// Controls only the Debug.Log calls; events are passed to JavaListener whatever its value.
	/// </summary>
	public bool debug = true;

	/// <summary>
	/// Optional; a null or destroyed listener is skipped through Unity's implicit bool check.
	/// </summary>
	public JavaAdmobListener JavaListener;
	
	/// <summary>
	/// Static, so its value is shared by every instance of this component, and passed by ref so
	/// RetainGameObject can change it.
	/// </summary>
	private static bool _instanceFound = false;

	void Awake()
	{
		AdmobAdAgent.RetainGameObject(ref _instanceFound, gameObject);

		AdmobAd.Instance();
	}
	
	/// <summary>
	/// Each += must keep a matching -= in OnDisable. Otherwise the static events keep a reference
	/// to this component after it is disabled, and enabling it again adds a second copy that fires
	/// twice.
	/// </summary>
	void OnEnable()
	{
		AdmobAdAgent.OnReceiveAd += this.OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd += this.OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen += this.OnPresentScreen;
		AdmobAdAgent.OnDismissScreen += this.OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication += this.OnLeaveApplication;
		
		AdmobAdAgent.OnReceiveAdInterstitial += this.OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial += this.OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial += this.OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial += this.OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial += this.OnLeaveApplicationInterstitial;
		
		AdmobAdAgent.OnAdShown += this.OnAdShown;
		AdmobAdAgent.OnAdHidden += this.OnAdHidden;
	}
	
	void OnDisable()
	{
		AdmobAdAgent.OnReceiveAd -= this.OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd -= this.OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen -= this.OnPresentScreen;
		AdmobAdAgent.OnDismissScreen -= this.OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication -= this.OnLeaveApplication;
		
		AdmobAdAgent.OnReceiveAdInterstitial -= this.OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial -= this.OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial -= this.OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial -= this.OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial -= this.OnLeaveApplicationInterstitial;
		
		AdmobAdAgent.OnAdShown -= this.OnAdShown;
		AdmobAdAgent.OnAdHidden -= this.OnAdHidden;
	}
		
	/// <summary>
	/// This handler and the next four only log; they have no JavaListener call.
	/// </summary>
	void OnReceiveAd()
	{
		if (debug)
			Debug.Log(GetType() + " - OnReceiveAd() Fired.");
	}
	
	void OnFailedToReceiveAd(string err)
	{
		if (debug)
			Debug.Log(GetType() + " - OnFailedToReceiveAd() Fired. Error: " + err);
	}
	
	void OnPresentScreen()
	{
		if (debug)
			Debug.Log(GetType() + " - OnPresentScreen() Fired.");
	}
	
	void OnDismissScreen()
	{
		if (debug)
			Debug.Log(GetType() + " - OnDismissScreen() Fired.");
	}
	
	void OnLeaveApplication()
	{
		if (debug)
			Debug.Log(GetType() + " - OnLeaveApplication() Fired.");
	}
	
	void OnReceiveAdInterstitial()
	{
		if (debug)
			Debug.Log(GetType() + " - OnReceiveAdInterstitial() Fired.");
		
		// Checked on every event rather than once, so a listener assigned or destroyed at runtime
		// is picked up.
		if(JavaListener)
		{
			JavaListener.OnReceiveAdInterstitial();
		}
	}
	
	void OnFailedToReceiveAdInterstitial(string err)
	{
		if (debug)
			Debug.Log(GetType() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
		
		if(JavaListener)
		{
			JavaListener.OnFailedToReceiveAdInterstitial(err);
		}
	}
	
	void OnPresentScreenInterstitial()
	{
		if (debug)
			Debug.Log(GetType() + " - OnPresentScreenInterstitial() Fired.");
		
		if(JavaListener)
		{
			JavaListener.OnPresentScreenInterstitial();
		}
	}
	
	void OnDismissScreenInterstitial()
	{
		if (debug)
			Debug.Log(GetType() + " - OnDismissScreenInterstitial() Fired.");
		
		if(JavaListener)
		{
			JavaListener.OnDismissScreenInterstitial();
		}
	}
	
	void OnLeaveApplicationInterstitial()
	{
		if (debug)
			Debug.Log(GetType() + " - OnLeaveApplicationInterstitial() Fired.");
		
		if(JavaListener)
		{
			JavaListener.OnLeaveApplicationInterstitial();
		}
	}
	
	void OnAdShown()
	{
		if (debug)
			Debug.Log(GetType() + " - OnAdShown() Fired.");
		
		if(JavaListener)
		{
			JavaListener.OnAdShown();
		}
	}
	
	void OnAdHidden()
	{
		if (debug)
			Debug.Log(GetType() + " - OnAdHidden() Fired.");
		
		if(JavaListener)
		{
			JavaListener.OnAdHidden();
		}
	}
}
