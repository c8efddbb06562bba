/*
 * Faces the Player each physics step while cycling the Y scale between MinScale and MaxScale.
 */
using UnityEngine;

[System.Serializable]
public class ScaleInterpolationY : MonoBehaviour {

    public Transform Player;
    public float MinScale = 0.21f;
    public float MaxScale = 0.23f;
    // Double Value of "PingPong", else Halfed at [minScale, maxScale]
    public float Speed = 1f;

    void FixedUpdate() {
        transform.LookAt(Player);
        // Dividing by Speed maps PingPong to 0..1, so a full cycle takes 2*Speed seconds.
        float _lerpY = Mathf.Lerp(MinScale, MaxScale, Mathf.PingPong(Time.time, Speed) / Speed);
        transform.localScale = new Vector3(transform.localScale.x, _lerpY, transform.localScale.z);
    }
}
