/*
 * Writes default preferences on first launch, and writes a second group once when the v1.4 key is
 * absent; each block sets its guard key last, so it does not run again.
 */
using UnityEngine;

public class InitializeSaved : MonoBehaviour
{
	public virtual void Start()
	{
		if(!PlayerPrefs.HasKey("PlayedBefore"))
		{
			PlayerPrefs.SetFloat("Brightness", 0);
			PlayerPrefs.SetInt("Quality", 2);
			PlayerPrefs.SetInt("PlayIntro", 1);
			PlayerPrefs.SetInt("Pumpkins", 0);
			PlayerPrefs.SetInt("TutorialSeen", 0);
			PlayerPrefs.SetFloat("SensX", 2);
			PlayerPrefs.SetFloat("SensY", 2);
			PlayerPrefs.SetInt("PlayedBefore", 1);
		}
		
		if(!PlayerPrefs.HasKey("v1.4"))
		{
			PlayerPrefs.SetInt("GameCompleted", 0);
			PlayerPrefs.SetInt("AO", 1);
			PlayerPrefs.SetInt("MotionBlur", 0);
			PlayerPrefs.SetInt("Effects", 1);
			// The Changed flags start at zero, so StartMenu derives AO, effects and motion blur
			// from the quality level.
			PlayerPrefs.SetInt("ChangedAO", 0);
			PlayerPrefs.SetInt("ChangedMotionBlur", 0);
			PlayerPrefs.SetInt("ChangedEffects", 0);
			PlayerPrefs.SetInt("v1.4", 1);
		}
	}
}
