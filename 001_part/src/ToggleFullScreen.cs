/*
 * The F key toggles full screen; entering it also switches to the last entry of the available
 * resolution list.
 */
using System;
using UnityEngine;

[Serializable]
public class ToggleFullScreen : MonoBehaviour
{
    /// <summary>
    /// The mode this component last set, seeded from the screen at start.
    /// </summary>
    public bool fullScreen;

	public virtual void Start() => fullScreen = Screen.fullScreen;

	public virtual void Update()
	{
		if (Input.GetKeyDown("f"))
		{
			if (!fullScreen)
			{
				Screen.fullScreen = true;
				fullScreen = true;
				Resolution[] avaibleRes = Screen.resolutions;
				Screen.SetResolution(avaibleRes[avaibleRes.Length - 1].width, avaibleRes[avaibleRes.Length - 1].height, true);
			}
			else
			{
				Screen.fullScreen = false;
				fullScreen = false;
			}
		}
	}
}
