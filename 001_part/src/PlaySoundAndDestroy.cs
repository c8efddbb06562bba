/*
 * Waits Delay seconds, plays the object's audio, waits Duration seconds, then destroys the whole
 * object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlaySoundAndDestroy : MonoBehaviour
{
    public float Delay = 0.0f;
    public float Duration = 0.0f;

    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(Delay);
        audio.Play();
        yield return new WaitForSeconds(Duration);
        Destroy(this.gameObject);
    }
}
