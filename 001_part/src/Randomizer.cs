/*
 * At start, removes each assigned decoration by its own chance: tree 30%, pumpkins 40%, graves 20%
 * and the sign about a third.
 */
using UnityEngine;
using System;

[Serializable]
public class Randomizer : MonoBehaviour
{
	public GameObject Pumpkins;
	public GameObject Tree;
	public GameObject Graves;
	public GameObject Sign;

	public virtual void Start()
	{
		if (Tree && UnityEngine.Random.value < 0.3f) Destroy(Tree);
		if (Pumpkins && UnityEngine.Random.value < 0.4f) Destroy(Pumpkins);
		if (Graves && UnityEngine.Random.value < 0.2f) Destroy(Graves);
		if (Sign && UnityEngine.Random.value < 0.333f) Destroy(Sign);
	}
}
