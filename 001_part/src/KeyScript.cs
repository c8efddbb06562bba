/*
 * Rotates this object open by 117 degrees while the player is within 4 units, and back shut when
 * they move farther away. Once it is fully open, a player within 2 units obtains the key:
 * Game.KeyObtained is set and two messages are shown. Opening keeps Open and Close from
 * overlapping.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class KeyScript : MonoBehaviour
{
    public Transform TimmyTR;
    public bool Opening = false;
    public bool Open_ = false;

    public virtual void Start() { TimmyTR = GameObject.FindWithTag("Player").transform; }

    public virtual void FixedUpdate()
    {
        float Dist = Vector3.Distance(this.transform.position, TimmyTR.position);

        if (Dist < 4f)
        {
            if (!Open_ && !Opening)
                StartCoroutine(Open());

            // Obtaining the key needs both the finished opening and a distance under 2. ObtainKey
            // sets KeyObtained at once, so later physics steps do not start it again.
            if (Open_)
                if (Dist < 2f)
                    if (!Game.KeyObtained)
                        StartCoroutine(ObtainKey());
        }
        else if (Open_ && !Opening) StartCoroutine(Close());
    }

    public virtual IEnumerator Open()
    {
        Opening = true;

        float Angles = 0;

        // Turns at 80 degrees per second around the negative forward axis, so 117 degrees takes
        // about 1.46 s.
        while (Angles < 117)
        {
            transform.Rotate(-Vector3.forward * Time.deltaTime * 80);

            Angles += 80 * Time.deltaTime;

            yield return null;
        }

        Open_ = true;
        Opening = false;
    }

    public virtual IEnumerator Close()
    {
        Opening = true;

        float Angles = 0;

        while (Angles < 117)
        {
            transform.Rotate(Vector3.forward * Time.deltaTime * 80);

            Angles += 80 * Time.deltaTime;

            yield return null;
        }

        Open_ = false;
        Opening = false;
    }

    public virtual IEnumerator ObtainKey()
    {
        Game.KeyObtained = true;

        // Slot 0 first shows the completion text; after it finishes and 2 more seconds pass, a
        // scrolling line replaces it.
        NGUI.GUIFunctions[0] = new NGUIText(0, NGUI.CenterRes(new Rect(0, -300, 100, 100)), 2, 5, 0, 1.25f, NGUI.StaticColors[4], " <b> Find the Key : Completed </b> ");

        yield return StartCoroutine(NGUI.GUIListen(0));

        yield return new WaitForSeconds(2);

        NGUI.GUIFunctions[0] = new NGUITextScroll(0, NGUI.CenterRes(new Rect(0, 200, 100, 100)), 1, 3.5f, 0, 0.75f, NGUI.StaticColors[3], " <b> \"How comes it was not a trap?\" </b> ", 0, 15);

        yield return StartCoroutine(NGUI.GUIListen(0));
    }
}
