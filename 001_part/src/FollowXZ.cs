/*
 * Each physics step, moves this object over the player's X and Z while keeping its own height.
 */
using System;
using UnityEngine;

[Serializable]
public class FollowXZ : MonoBehaviour
{
    public Transform Player;

	public virtual void FixedUpdate()
	{
		Vector3 pos = transform.position;
		pos.x = Player.position.x;
		pos.z = Player.position.z;
		transform.position = pos;
	}
}
