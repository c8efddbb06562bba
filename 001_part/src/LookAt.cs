/*
 * At start, turns this object toward the Gate-tagged object, then rotates it a further 90 degrees
 * about Y.
 */
using UnityEngine;
using System;

[Serializable]
public class LookAt : MonoBehaviour
{
    public virtual void Start()
    {
        Transform Gate = GameObject.FindGameObjectWithTag("Gate").transform;
        Vector3 targetDir = Gate.position - transform.position;
        // Zeroing the height keeps the turn level.
        targetDir.y = 0;
        Quaternion rot = Quaternion.LookRotation(targetDir);
        rot *= Quaternion.Euler(0, -90, 0);
        transform.rotation = rot;
    }
}
