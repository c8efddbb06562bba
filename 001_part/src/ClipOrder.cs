/*
 * Copies the renderQueue value onto the material's render queue every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class ClipOrder : MonoBehaviour
{
    public int renderQueue;
    public Material Mat;

    public virtual void Update() => Mat.renderQueue = renderQueue;
}
