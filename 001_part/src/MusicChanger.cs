/*
 * Plays tracks in turn: each plays for a random time within its timeout range and fades out, and a
 * pause follows before the next one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class MusicChanger : MonoBehaviour
{
    public AudioClip[] Tracks;
    public Vector2[] TracksTimeouts;
    public float[] TracksVolumes;
    public AudioSource Source;
    public int CurrentTrack;
    public bool inGame;

    public virtual void Start()
    {
		// Switcher advances before playing, so the first track heard is the one after this random
		// pick.
		CurrentTrack = UnityEngine.Random.Range(0, Tracks.Length);
		StartCoroutine(Switcher());
    }

    public virtual IEnumerator Switcher()
    {
        while (true)
        {
			CurrentTrack = (CurrentTrack + 1) % Tracks.Length;
			while (!Tracks[CurrentTrack]) CurrentTrack = (CurrentTrack + 1) % Tracks.Length;
			float MaxVolume = TracksVolumes[CurrentTrack];
			Source.clip = Tracks[CurrentTrack];
			// In game, playback waits while Sounds.MusicInTimeOut is set.
			if (inGame) while (Sounds.MusicInTimeOut) yield return null;
			Source.Play();
			Source.volume = MaxVolume;
            float t = 0.0f;
            // Each timeout is an x..y range in seconds; for example, (60, 90) plays 60 to 90 s
            // before the fade.
            float TimeOut = UnityEngine.Random.Range(TracksTimeouts[CurrentTrack].x, TracksTimeouts[CurrentTrack].y);
            while (t < TimeOut)
            {
                t += Time.deltaTime;
                yield return null;
            }
			while (Source.volume > 0) {
				// Fades at 0.25 per second, so a volume of 1 takes 4 s. Util.AtLeast keeps it from
				// dropping below 0.
				Source.volume = Util.AtLeast(Source.volume - Time.deltaTime * 0.25f, 0);
				yield return null;
			}
			// Pause between tracks: 30 s in game, 10 s otherwise.
			if (inGame) yield return new WaitForSeconds(30);
			else yield return new WaitForSeconds(10);
        }
    }
}
