/*
 * Publishes the inspector-assigned audio sources through a static SoundsClass so other code can
 * reach them. It also provides a coroutine that silences the music for a set time. Static is only
 * assigned in Start.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SoundsClass
{
    public AudioSource JumpScareSound,
                       Heartbeats,
                       Music,
                       TensionSound,
                       PanicSwoosh,
                       CuttingFlesh,
                       IntroSound,
                       DoctorIntro,
                       CollectPumpkinsSound,
                       Wind,
                       BlowCandle,
                       ItemPickup,
                       DoctorRun,
                       SliceSound,
                       OpenDoors,
                       DoorSlam,
                       Sudden3,
                       Growl;
}

[Serializable]
public class Sounds : MonoBehaviour
{
    [NonSerialized] static public SoundsClass Static;
    public SoundsClass SoundClips;
    [NonSerialized] static public bool MusicInTimeOut;

    public virtual void Start() 
    {
        Static = SoundClips;
        MusicInTimeOut = false;
    }

    static public IEnumerator MusicTimeOut(float x)
    {
        // Returns at once if a timeout is already running or the game is lost, so overlapping
        // calls cannot restart the music early.
        if (MusicInTimeOut || Game.Lost) yield break;
        Static.Music.Stop();
        MusicInTimeOut = true;
        yield return new WaitForSeconds(x);
        MusicInTimeOut = false;
        // Checks again after the wait so the music stays off if the game was lost in the meantime.
        if (Game.Lost) yield break;
        Static.Music.Play();
    }
}
