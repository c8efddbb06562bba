/*
 * Rocks this object about its local z axis between -15 and +15 degrees with eased motion, and
 * keeps two line renderers stretched between anchor pairs as ropes. All of this is skipped while
 * the player is more than 70 units away.
 */
using UnityEngine;

[System.Serializable]
public class Swing : MonoBehaviour
{
    public float rotateSpeed = 50f;

    public Transform Anchor1;
    public Transform Anchor2;

    public Transform Anchor3;
    public Transform Anchor4;

    public LineRenderer rope1;
    public LineRenderer rope2;

    public Transform Player;

    public virtual void Start() { Player = GameObject.FindGameObjectWithTag("Player").transform; }

    public virtual void FixedUpdate()
    {
        if (Vector3.Distance(Player.position, this.transform.position) > 70) return;

        // PingPong runs 0 to 30 and back; it is divided by 30, eased, then times 30 minus 15, so
        // the midpoint gives 0 degrees and the ends give -15 and +15.
        transform.localRotation = Quaternion.Euler(0, 296.7f, Smooth(Mathf.PingPong(Time.time * rotateSpeed, 30f) / 30f) * 30 - 15);

        rope1.SetPosition(0, Anchor1.position);
        rope1.SetPosition(1, Anchor3.position);

        rope2.SetPosition(0, Anchor2.position);
        rope2.SetPosition(1, Anchor4.position);
    }

    /// <summary>
    /// Eases 0..1 with zero slope at both ends: 0 maps to 0, 0.5 to 0.5, and 1 to 1.
    /// </summary>
    public virtual float Smooth(float x) { return 3 * x * x - 2 * x * x * x; }
}
