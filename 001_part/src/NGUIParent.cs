/*
 * Base for timed fades: Fade ramps Interp from 0 to 1 over FadeTime, holds 1 for ReadTime, then
 * ramps down as t nears FinalTime.
 */
using UnityEngine;

public class NGUIParent
{
	public int ID;
	
	public float FadeTime;
	public float ReadTime;
	
	protected float t;
	protected float Interp;
	protected float FinalTime;

	public virtual void Execute(float deltaTime)
	{
		
	}
	
	public virtual void Fade(float deltaTime)
	{
		t = Util.AtMost(t + deltaTime, FinalTime);
		
		if(t < FadeTime)
			Interp = t/FadeTime;
		else if (t < FadeTime + ReadTime)
			Interp = 1;
		else
			Interp = (FinalTime - t)/FadeTime;
	}
}
