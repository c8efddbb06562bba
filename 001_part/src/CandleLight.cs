/*
 * Drives a flickering candle light held in front of the camera. Each FixedUpdate keeps it about
 * one unit short of whatever the view ray hits, flickers its intensity and range between random
 * targets scaled by Dim, burns Dim down once Timmy.Stage passes 2, and thickens the fog as Dim
 * falls. TurnOn and TurnOff are coroutines that fade Dim up or down and share the Turning flag, so
 * a new fade is refused while one is running. The static CandleOn lets other code see whether the
 * light is lit.
 */
using UnityEngine;
using System.Collections;

public class CandleLight : MonoBehaviour
{	
	public Doctor DoctorScript;
		
	public Vector2 IntensityMinMax = new Vector2(0.9F, 1.1F);
	public Vector2 RangeMinMax = new Vector2(14, 16);
	public float FlickerSpeed = 15;
	public float BurnSpeed = 0.1F;

	[System.NonSerialized]
	public Vector2 MinMaxFog = new Vector2(0.05F, 0.2F);
		
	/// <summary>
	/// Each flicker segment blends intensity from IA to IB and range from RA to RB; the A values
	/// start at zero, so the first segment rises from darkness.
	/// </summary>
	float IA, IB;
	float RA, RB;
	
	float Temp;
	[System.NonSerialized]
	public float Dim;
	
	Vector3 StartPosition;
	
	public LayerMask Mask;
	
	RaycastHit CandleHit;
	
	Transform Cam;
	
	Vector3 Target;
	
	[System.NonSerialized]
	public static bool HaveCandle;
	
	[System.NonSerialized]
	public static bool CandleOn;
	
	public virtual void Start()
	{
		Dim = 1;
		
		Cam = Camera.main.transform;

		IB = Random.Range(IntensityMinMax.x, IntensityMinMax.y);
		RB = Random.Range(RangeMinMax.x, RangeMinMax.y);
	
		StartPosition = transform.localPosition;
		transform.position = Cam.position + Cam.forward*1.5F;
		StartPosition = transform.localPosition;
		
		Doctor.PatternDurations[0] = 30;
		
		// With something within 2.5 units ahead, the candle starts one unit short of the hit: a
		// wall at 2.0 puts it 1.0 from the camera.
		if(Physics.Raycast(Cam.position, Cam.forward, out CandleHit, 2.5F, Mask))
			transform.position = Cam.position + Cam.forward*(CandleHit.distance - 1);
	}
	
	bool Turning;
	
	public virtual void FixedUpdate()
	{
		// Dim 1 gives fog density 0.05 and Dim 0 gives 0.2, so a half-burnt candle at Dim 0.5
		// gives 0.125.
		RenderSettings.fogDensity = Mathf.Lerp(MinMaxFog.y, MinMaxFog.x, Dim);	
	
		if(CandleOn)
		{
			// With BurnSpeed 0.1, a full candle reaches this threshold five seconds after burning
			// starts, and TurnOff fades out the rest.
			if(Dim < 0.5F && !Turning)
			{
				StartCoroutine(TurnOff());
			}
			else
			{
				var Distance = 0F;
				
				if(Physics.Raycast(Cam.position, Cam.forward, out CandleHit, 2.5F, Mask))
				{
					Target = Cam.position + Cam.forward*(CandleHit.distance - 1);
					Distance = Vector3.Distance(Target, transform.position);
					
					if(Distance > 0.05F)
						transform.position = transform.position + (Target - transform.position).normalized*6*Time.deltaTime;
				}
				else
				{
					Distance = Vector3.Distance(StartPosition, transform.localPosition);
					
					if(Distance > 0.1F)
						transform.localPosition = transform.localPosition + (StartPosition - transform.localPosition).normalized*3*Time.deltaTime;
				}
				
				if(Timmy.Stage > 2)
					Dim = Util.AtLeast(Dim - Time.deltaTime*BurnSpeed, 0);
				
				// Temp reaches 1 in about 1/FlickerSpeed seconds; the reached values then become
				// the new start and fresh random targets are drawn.
				Temp += Time.deltaTime*FlickerSpeed;
				
				transform.light.intensity = Mathf.Lerp(IA, IB, Temp)*Dim;
		        transform.light.range = Mathf.Lerp(RA, RB, Temp)*Dim;
		
				if(Temp >= 1)
				{
					Temp = 0;
					
					IA = IB;
					IB = Random.Range(IntensityMinMax.x, IntensityMinMax.y);
					
					RA = RB;
					RB = Random.Range(RangeMinMax.x, RangeMinMax.y);
				}
			}
		}
	}
	
	public IEnumerator Pumpkin()
	{
		if(!CandleOn)
			yield return StartCoroutine(TurnOn());
			
		Dim = 1;
	}
	
	public IEnumerator TurnOn()
	{
		if(CandleOn || Turning)
			yield break;
	
		Turning = true;
		
		StopCoroutine("TurnOff");
		GetComponent<Light>().enabled = true;
		CandleOn = true;
		
		while(Dim < 1)
		{ 
			Dim = Util.AtMost(Dim + Time.deltaTime*0.5F, 1);
			// Ends at full strength before FixedUpdate can burn it below 1 again.
			if(Dim < 1)
				yield return null;
		}
		
		Doctor.PatternDurations[0] = 20;
		Turning = false;
	}
	
	public IEnumerator TurnOff()
	{
		if(!CandleOn || Turning)
			yield break;
			
		StopCoroutine("TurnOn");
		DoctorScript.MaxRange = 8;
		Sounds.Static.BlowCandle.Play();
		Turning = true;
		while(Dim > 0)
		{
			Dim = Util.AtLeast(Dim - Time.deltaTime*0.5F, 0);
			yield return null;
		}
		
		CandleOn = false;
		GetComponent<Light>().enabled = false;
		Doctor.PatternDurations[0] = 7.5F;
		Turning = false;

	}
}
