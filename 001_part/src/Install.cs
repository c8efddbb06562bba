using UnityEngine;

public class Install
{
	/// <summary>
	/// Starts the graveyard's generation: the main scene keeps its Spawner disabled until now, and
	/// Spawner.Start builds it.
	/// </summary>
	public static void GenerateWorldBullshit()
	{
		GameObject.Find("Spawner").GetComponent<Spawner>().enabled = true;
	}
}
