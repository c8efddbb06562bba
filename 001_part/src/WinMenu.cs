/*
 * Runs the win scene. It unlocks the cursor and sets sky, fog and ambient colours halfway between
 * night and day. After 20 seconds it fades the current music out, switches to LoneHarvest and
 * fades that back in. Update casts a ray from the camera on each mouse release and acts on the
 * button it hits within 10 units, chosen by object name.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WinMenu : MonoBehaviour
{
    public Ray TapRay;
    public RaycastHit TapHit;

    public Color SkyNight;
    public Color SkyDay;

    public Color AmbientNight;
    public Color AmbientDay;

    // Song clips
    public AudioClip LoneHarvest;

    // AudioSource Component
    public AudioSource Source;

    public virtual IEnumerator Start()
    {
        Screen.lockCursor = false;

        RenderSettings.fogColor = Color.Lerp(this.SkyNight, this.SkyDay, 0.5f);
        Camera.main.backgroundColor = Color.Lerp(this.SkyNight, this.SkyDay, 0.5f);
        RenderSettings.ambientLight = Color.Lerp(this.AmbientNight, this.AmbientDay, 0.5f);

        yield return new WaitForSeconds(20);

        // Volume drops by 0.25 per second, so a fade from 1 takes 4 seconds; the loop ends once
        // the volume reaches 0.
        while (Source.volume > 0)
        {
            Source.volume = Util.AtLeast(Source.volume - Time.deltaTime * 0.25f, 0);

            yield return null;
        }

        Source.clip = LoneHarvest;
        Source.Play();

        // Fades the new clip up at the same 0.25-per-second rate until it reaches full volume.
        while (Source.volume < 1.0f)
        {
            Source.volume = Util.AtMost(Source.volume + Time.deltaTime * 0.25f, 1.0f);

            yield return null;
        }
    }

    public virtual void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            this.TapRay = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(this.TapRay, out TapHit, 10.0f))
            {
                GameObject TappedButton = TapHit.collider.gameObject;

                // RateUs and More open the same external page, and Back loads the Start Menu
                // scene; a hit on any other object does nothing.
                if (TappedButton.name == "RateUs")
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.IxleVik.ThePlague2");
                }
                else if (TappedButton.name == "More")
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.IxleVik.ThePlague2");
                }
                else if (TappedButton.name == "Back")
                {
                    Application.LoadLevel("Start Menu");
                }
            }
        }
    }
}
