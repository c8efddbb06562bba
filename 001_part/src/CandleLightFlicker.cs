/*
 * Makes a light flicker by blending its intensity and range from the previous random target to a
 * new one. Fresh targets are picked inside IntensityMinMax and RangeMinMax each time a blend
 * completes.
 */
using UnityEngine;

[System.Serializable]
public class CandleLightFlicker : MonoBehaviour
{
    public Vector2 IntensityMinMax = new Vector2(0.9f, 1.1f);
    public Vector2 RangeMinMax = new Vector2(14, 16);

    public float FlickerSpeed = 15f;

    private float IA;
    private float IB;

    private float RA;
    private float RB;

    private float Temp;

    public virtual void Start()
    {
        IB = Random.Range(IntensityMinMax.x, IntensityMinMax.y);
        RB = Random.Range(RangeMinMax.x, RangeMinMax.y);
    }

    public virtual void FixedUpdate()
    {
        // Temp reaches 1 after 1/FlickerSpeed seconds, about 0.067 s at the default 15. IA and RA
        // start at 0, so the first blend rises from zero.
        Temp += Time.deltaTime * FlickerSpeed;

        this.transform.light.intensity = Mathf.Lerp(IA, IB, Temp);
        this.transform.light.range = Mathf.Lerp(RA, RB, Temp);

        if (Temp >= 1)
        {
            Temp = 0;

            IA = IB;
            IB = Random.Range(IntensityMinMax.x, IntensityMinMax.y);

            RA = RB;
            RB = Random.Range(RangeMinMax.x, RangeMinMax.y);
        }
    }
}
