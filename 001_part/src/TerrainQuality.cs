/*
 * Sets the active terrain's detail density from the saved Quality setting, with 0 hiding details,
 * 1 halving them and any other value keeping all, then removes itself.
 */
using System;
using UnityEngine;

[Serializable]
public class TerrainQuality : MonoBehaviour
{
	public virtual void Start()
	{
		int playerPrefsInt = PlayerPrefs.GetInt("Quality");
		if (playerPrefsInt == 0) Terrain.activeTerrain.detailObjectDensity = 0;
		else if (playerPrefsInt == 1) Terrain.activeTerrain.detailObjectDensity = 0.5f;
		else Terrain.activeTerrain.detailObjectDensity = 1;
		Destroy(this);
	}
}
