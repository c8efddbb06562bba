/*
 * Plays footstep sounds from player movement and, once Timmy.Stage passes 2, random scary steps
 * until Game.Lost.
 */
using UnityEngine;
using System.Collections;

public class PlayerFootsteps : MonoBehaviour {
	
	public Vector3 LastPosition;
	public AudioSource FootstepsScary;
	public AudioSource FootstepsWood;
	public AudioSource FootstepsGrass;
	public AudioSource GrowlScary;
	
	[System.NonSerialized]
	public static int FootstepsType;
	
	public virtual void Start()
	{
		LastPosition = transform.position;
		FootstepsType = BG.FootstepsTypes.Wood;
		// Checked every 0.2 s; a step sounds once the player is more than 1.5 units from the last
		// step point.
		InvokeRepeating("Footsteps", 0, 0.2F);
		StartCoroutine(FootstepsScare());
	}
	
	public virtual void Footsteps()
	{
		var Distance = Vector3.Distance(transform.position, LastPosition);
		
		if(Distance > 1.5F)
		{
			// Wood plays wood steps, any other value grass.
			if(FootstepsType == BG.FootstepsTypes.Wood)
				FootstepsWood.Play();
			else
				FootstepsGrass.Play();
				
			LastPosition = transform.position;
		}
	}
	
	public IEnumerator FootstepsScare()
	{
		while(Timmy.Stage <= 2)
			yield return null;
		
		while(!Game.Lost)
		{
			// Each scare plays scary steps for 0.5 to 4 s, with a 15% chance of a growl first,
			// then waits 10 to 30 s.
			var RandomDurration = Random.Range(0.5F, 4F);
			
			float t=0;
			
			if(Random.value < 0.15F)
				GrowlScary.Play();
			FootstepsScary.Play();
			
			while(t < RandomDurration)
			{
				t += Time.deltaTime;
				yield return null;
			}
				
			FootstepsScary.Stop();
			yield return new WaitForSeconds(Random.Range(10F, 30F));
		}
	}
}
