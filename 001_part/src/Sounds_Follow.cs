/*
 * At start, moves this object onto the player, parents it there, then removes this component.
 */
using System;
using UnityEngine;

[Serializable]
public class Sounds_Follow : MonoBehaviour
{
    public virtual void Start()
    {
        Transform tMain = GameObject.FindWithTag("Player").transform;
        transform.position = tMain.position;
        transform.parent = tMain;
        Destroy(this);
    }
}
