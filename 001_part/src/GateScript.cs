/*
 * Opens a two-leaf gate when the key is held and the player is within 10 units, and closes it when
 * the player moves away. Without the key, coming within 3 units shows a note sprite; the first
 * time, it also enables every note in Spawner.AllNotes. Check polls once a second, and Opening
 * keeps Open and Close from running at the same time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GateScript : MonoBehaviour
{
    public Transform Gate1;
    public Transform Gate2;

    public Transform TimmyTR;
    public bool Opening = false;
    public bool Open_ = false;

    public SpriteRenderer Note;

    public virtual void Start()
    {
        TimmyTR = GameObject.FindWithTag("Player").transform;
        // Needs an object tagged Note that has a SpriteRenderer.
        Note = (SpriteRenderer)GameObject.FindWithTag("Note").GetComponent(typeof(SpriteRenderer));

        InvokeRepeating("Check", 0, 1);
    }

    public virtual void Check()
    {
        float Dist = Vector3.Distance(this.transform.position, TimmyTR.position);

        if (Game.KeyObtained)
        {
            if (Dist < 10f)
            {
                if (!Open_ && !Opening) StartCoroutine(Open());
            }
            else if (Open_ && !Opening) StartCoroutine(Close());
        }
        else if (Dist < 3f)
        {
            if (!Note.enabled)
            {
                Note.enabled = true;

                if (!Game.NoteOpen)
                {
                    Game.NoteOpen = true;

                    // Null entries are skipped. Game.NoteOpen limits this to once per round, and
                    // Game.Start resets it.
                    for (int N = 0; N < Spawner.AllNotes.Length; N++)
                        if (Spawner.AllNotes[N]) Spawner.AllNotes[N].enabled = true;
                }
            }
        }
        else if (Note.enabled) Note.enabled = false;
    }

    public virtual IEnumerator Open()
    {
        Opening = true;

        float Angles = 0;

        // Each leaf turns 30 degrees per second in opposite directions until the running total
        // reaches 75, which takes about 2.5 seconds; Close runs the same turn in reverse.
        while (Angles < 75)
        {
            Gate1.Rotate(-Vector3.up * Time.deltaTime * 30);
            Gate2.Rotate(Vector3.up * Time.deltaTime * 30);

            Angles += 30 * Time.deltaTime;

            yield return null;
        }

        Open_ = true;
        Opening = false;
    }

    public virtual IEnumerator Close()
    {
        Opening = true;

        float Angles = 0;

        while (Angles < 75)
        {
            Gate1.Rotate(Vector3.up * Time.deltaTime * 30);
            Gate2.Rotate(-Vector3.up * Time.deltaTime * 30);

            Angles += 30 * Time.deltaTime;

            yield return null;
        }

        Open_ = false;
        Opening = false;
    }
}
