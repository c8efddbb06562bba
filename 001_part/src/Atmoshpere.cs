/*
 * Sets the sky, fog and ambient light colours, adding a brightness boost read from the
 * "Brightness" preference and a CandleAB tint scaled by CL.Dim. Start sets the colours once. It
 * then waits until Timmy.Stage reaches 2, waits 180 more seconds, and only then starts moving
 * Progress toward day every 3 seconds. FixedUpdate reapplies the blended colours on every physics
 * step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Atmoshpere : MonoBehaviour
{
    public Timmy TimmyScript;
    public Color AmbientBoost;
    public Color CandleAB;
    public float BoostValue;

    public float Progress;

    public Color SkyNight;
    public Color SkyDay;

    public Color AmbientNight;
    public Color AmbientDay;

    public CandleLight CL;

    public virtual IEnumerator Start()
    {
        BoostValue = PlayerPrefs.GetFloat("Brightness");

        Camera.main.backgroundColor = Color.Lerp(this.SkyNight, this.SkyDay, this.Progress) + AmbientBoost * BoostValue * 0.5f;
        // The fog starts at the plain night sky colour, not the Progress blend; the first
        // FixedUpdate replaces it with the blend.
        RenderSettings.fogColor = this.SkyNight + AmbientBoost * BoostValue * 0.5f;
        RenderSettings.ambientLight = this.AmbientNight + AmbientBoost * BoostValue;

        while (Timmy.Stage < 2)
            yield return null;

        yield return new WaitForSeconds(180);

        InvokeRepeating("UpdateAtmoshpere", 0, 3.0f);
    }

    public virtual void FixedUpdate()
    {
        RenderSettings.fogColor = Color.Lerp(this.SkyNight, this.SkyDay, this.Progress) + AmbientBoost * BoostValue * 0.5f + CandleAB * CL.Dim;
        Camera.main.backgroundColor = Color.Lerp(this.SkyNight, this.SkyDay, this.Progress) + AmbientBoost * BoostValue * 0.5f + CandleAB * CL.Dim;
        RenderSettings.ambientLight = Color.Lerp(this.AmbientNight, this.AmbientDay, this.Progress) + AmbientBoost * BoostValue + CandleAB * CL.Dim;
    }

    /// <summary>
    /// Each call adds 0.01 and clamps the result to 0..1, so going from 0 to full day takes 100
    /// calls, which is 300 seconds at the 3-second repeat.
    /// </summary>
    public virtual void UpdateAtmoshpere() { this.Progress = Mathf.Clamp(this.Progress + 0.01f, 0, 1); }
}
