using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Doors : MonoBehaviour {

    [System.NonSerialized] public bool Exited; //Player has exited the area
    [System.NonSerialized] public bool Open;   //Door is open

    public Transform Door1, Door2;
    public float OpenedAngle, ClosedAngle;

    [System.NonSerialized] public float Angles; //Door's current angle

    public void OnTriggerEnter(Collider c) {
            if (c.name == "ChurchEntered") Exited = false;

            else if (c.name == "ChurchExited") Exited = true;
    }

    //This checks if the player is near and decides what function to call
    public void FixedUpdate() {
        // Opens when this object is within 7 units of Door1 and below height 2.
        float _distance = Vector3.Distance(Door1.position, transform.position);
        if (_distance < 7f && transform.position.y < 2f) {
            if (!Open) {
                // The coroutines are started by name, so only a by-name StopCoroutine can stop
                // them, and the names must match the methods.
                StopCoroutine("CloseDoors");
                StartCoroutine("OpenDoors");
            }
        }
        else if (Open) {
            StopCoroutine("OpenDoors");
            StartCoroutine("CloseDoors");
        }
    }

    //The first door's pivot is on it's left, the second's is on it's right. To open from left to right, Rotate() only needs to be the opposite direction.
    //Vector3.up is the y-axis. It could be Vector3.down.

    //Opens the doors
    IEnumerator OpenDoors() {
        // Set before the loop so FixedUpdate stops restarting the coroutine every step.
        Open = true;
        while (Angles < OpenedAngle) {
            Door1.Rotate(-Vector3.up * Time.deltaTime * 25);
            Door2.Rotate(Vector3.up * Time.deltaTime * 25);
            // Angles is shared by both coroutines, so reversing midway resumes from the current
            // angle; doors turn 25 degrees per second.
            Angles += Time.deltaTime * 25;
            yield return null;
        }
    }

    //Closes the doors
    IEnumerator CloseDoors() {
        Open = false;
        while (Angles > ClosedAngle) {
            Door1.Rotate(Vector3.up * Time.deltaTime * 25);
            Door2.Rotate(-Vector3.up * Time.deltaTime * 25);
            Angles -= Time.deltaTime * 25;
            yield return null;
        }
    }
}
