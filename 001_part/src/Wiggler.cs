/*
 * After Delay seconds, slides the object back and forth along its right axis forever, easing each
 * leg with Util.Smooth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Wiggler : MonoBehaviour {
    public float WiggleValue = 0.2f;
    public float WiggleSpeed = 2;
    public float Delay;
    

    IEnumerator Start() {
        yield return new WaitForSeconds(Delay);
        StartCoroutine(Wiggle());
    }

    IEnumerator Wiggle() {
        Transform T = transform;
        // Both endpoints are fixed once, WiggleValue apart and centered on the start position, so
        // later moves of the object are overwritten each frame.
        Vector3 Pos1 = T.localPosition + (T.right * (WiggleValue * 0.5f));
        Vector3 Pos2 = T.localPosition - (T.right * (WiggleValue * 0.5f));
        while (true) {
            float t = 0;
            while (t < 1) {
                T.localPosition = Vector3.Lerp(Pos1, Pos2, Util.Smooth(t));
                // At WiggleSpeed 2, each leg takes about half a second.
                t = Util.AtMost(t + Time.deltaTime * WiggleSpeed, 1);
                yield return null;
            }
            t = 0;
            while (t < 1) {
                T.localPosition = Vector3.Lerp(Pos2, Pos1, Util.Smooth(t));
                t = Util.AtMost(t + Time.deltaTime * WiggleSpeed, 1);
                yield return null;
            }
        }
    }
}
