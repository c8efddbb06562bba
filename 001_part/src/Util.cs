/*
 * Static float helpers for lower and upper bounds and smoothing.
 */
using System;
using UnityEngine;

[Serializable]
public class Util : MonoBehaviour
{
	public static float AtLeast(float x, float a)
	{
		if (x < a) x = a;
		return x;
	}

	public static float AtMost(float x, float a)
	{
		if (x > a) x = a;
		return x;
	}

	/// <summary>
	/// Smoothstep curve on 0..1: 0.5 gives 0.75 − 0.25 = 0.5.
	/// </summary>
	public static float Smooth(float x) => (3f * x * x) - (2f * x * x * x);
}
