/*
 * Turns this object to face the Player every physics step.
 */
using UnityEngine;

[System.Serializable]
public class Bilboard : MonoBehaviour {

    public Transform Player;

    void FixedUpdate() {
        transform.LookAt(Player);
    }
}
