/*
 * Deactivates this object when the saved Quality setting is 0 or absent.
 */
using System;
using UnityEngine;

[Serializable]
public class QualityTurnOff : MonoBehaviour
{
	public virtual void Start()
	{
		if (PlayerPrefs.GetInt("Quality") != 0) return;
		gameObject.SetActive(false);
		Destroy(this);
	}
}
