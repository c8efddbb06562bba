/*
 * After Delay seconds, endlessly fades this object's TextMesh color from ColorA to ColorB and
 * back, easing each leg with Util.Smooth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ColorShifter : MonoBehaviour {
    public Color ColorA, ColorB;
    public float ShiftSpeed = 2;
    public float Delay;

    IEnumerator Start() {
        yield return new WaitForSeconds(Delay);
        StartCoroutine(ColorShift());
    }

    IEnumerator ColorShift() {
        // The TextMesh is looked up once, when the loop starts, not on every frame.
        TextMesh T = (TextMesh)transform.GetComponent(typeof(TextMesh));
        while (true) {
            float t = 0;
            while (t < 1) {
                T.color = Color.Lerp(ColorA, ColorB, Util.Smooth(t));
                // Clamping at 1 keeps t from overshooting; at ShiftSpeed 2 each leg lasts about
                // half a second.
                t = Util.AtMost(t + Time.deltaTime * ShiftSpeed, 1);
                yield return null;
            }
            t = 0;
            while (t < 1) {
                T.color = Color.Lerp(ColorB, ColorA, Util.Smooth(t));
                t = Util.AtMost(t + Time.deltaTime * ShiftSpeed, 1);
                yield return null;
            }
        }
    }
}
