/*
 * Loads saved look sensitivities into two MouseLook components and lets [ and ] lower or raise
 * both by 0.1, saving them at once.
 */
using System;
using UnityEngine;

[Serializable]
public class Sensivity : MonoBehaviour
{
	public MouseLook[] M;

    public virtual void Start()
    {
        M[0].sensitivityX = PlayerPrefs.GetFloat("SensX", M[0].sensitivityX);
        M[1].sensitivityY = PlayerPrefs.GetFloat("SensY", M[1].sensitivityY);
    }

	public virtual void Update()
	{
		if (Input.GetKeyDown("[")) AddSensivity(-0.1f);
		else if (Input.GetKeyDown("]")) AddSensivity(0.1f);
	}

	public virtual void AddSensivity(float x)
	{
		// Clamped to 0.5..10, so 9.95 + 0.1 stays at 10.
		M[0].sensitivityX = Mathf.Clamp(M[0].sensitivityX + x, 0.5f, 10);
		M[1].sensitivityY = Mathf.Clamp(M[1].sensitivityY + x, 0.5f, 10);
		PlayerPrefs.SetFloat("SensX", M[0].sensitivityX);
		PlayerPrefs.SetFloat("SensY", M[1].sensitivityY);
	}
}
