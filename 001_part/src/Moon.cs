/*
 * Puts this object at a fixed horizontal distance from the player at start, then keeps that offset
 * each physics step while facing away from the player and slowly sinking.
 */
using UnityEngine;
using System;

[Serializable]
public class Moon : MonoBehaviour
{
	public Transform Player;
	private Vector3 Diff;

	public virtual void Start()
	{
		Vector3 startPos = new Vector3(Player.position.x, transform.position.y, Player.position.z);
		// Pushes it out to 44.13 units along its current direction from the point at the player's
		// X and Z and its own height.
		transform.position = startPos + (transform.position - startPos).normalized * 44.13f;
		Diff = transform.position - startPos;
	}

    public virtual void FixedUpdate()
    {
		transform.rotation = Quaternion.LookRotation(transform.position - Player.position);
		Vector3 pos = transform.position;
		pos.x = Player.position.x + Diff.x;
		// Sinks 0.01 units per second.
		pos.y -= Time.deltaTime * 0.01f;
		pos.z = Player.position.z + Diff.z;
		transform.position = pos;
    }
}
