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
		// Each assigned piece is removed on its own roll: tree 30%, pumpkins 40%, graves 20%, sign
		// 33.3%. Empty slots are skipped.
		if ((bool)(UnityEngine.Object)Tree && UnityEngine.Random.value < 0.3f) Destroy(Tree);
		if ((bool)(UnityEngine.Object)Pumpkins && UnityEngine.Random.value < 0.4f) Destroy(Pumpkins);
		if ((bool)(UnityEngine.Object)Graves && UnityEngine.Random.value < 0.2f) Destroy(Graves);
		if ((bool)(UnityEngine.Object)Sign && UnityEngine.Random.value < 0.333f) Destroy(Sign);
	}
}
