/*
 * Removes this component from its object as soon as it starts.
 */
using System;
using UnityEngine;

[Serializable]
public class FastMaterials : MonoBehaviour
{
	public Material FastMaterial;
	public bool Exception;

	public virtual void Start() => Destroy(this);
}
