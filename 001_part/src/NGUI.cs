/*
 * Runs up to four on-screen overlays held in static slots, drawing each non-empty one on every
 * OnGUI pass, and maps rectangles laid out for a 1280x720 canvas to the real screen. Awake copies
 * the inspector arrays into static ones and replaces the slot array. Any overlay stored before
 * Awake is therefore dropped, and the overlay constructors read StaticStyles and baseCharSize,
 * which Awake sets.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class NGUI : MonoBehaviour
{
    [NonSerialized] static public NGUIParent[] GUIFunctions = new NGUIParent[4];

    [NonSerialized] static public int baseCharSize = 64;

    public GUIStyle[] Styles;
    public Color[] Colors;
    public Texture2D[] Textures;

    [NonSerialized] static public GUIStyle[] StaticStyles;
    [NonSerialized] static public Color[] StaticColors;
    [NonSerialized] static public Texture2D[] StaticTextures;

    public virtual void Awake()
    {
        // Scales the font size with screen width: at 1920 wide this is 80 * 1.5 = 120, and at 1280
        // it is 80.
        baseCharSize = (int)(80 * (Screen.width / 1280f));
        StaticStyles = Styles;
        StaticColors = Colors;
        StaticTextures = Textures;
        GUIFunctions = new NGUIParent[4];
    }

    public virtual void OnGUI()
    {
        foreach (NGUIParent i in GUIFunctions)
        {
            if (i == null) continue;

            i.Execute(Time.deltaTime);
        }
    }

    /// <summary>
    /// Yields one frame at a time until slot ID is emptied, so a coroutine can wait for that
    /// overlay to finish.
    /// </summary>
    static public IEnumerator GUIListen(int ID)
    {
        while (GUIFunctions[ID] != null) yield return null;
    }

    static public void Flush()
    {
        for (int GuiF = 0; GuiF < GUIFunctions.Length; GuiF++) GUIFunctions[GuiF] = null;
    }

    static public Rect CenterRes(Rect R) => Res(CenterRect(R));

    static public Rect Res(Rect R)
    {
        R.x = R.x / 1280 * Screen.width;
        R.y = R.y / 720 * Screen.height;
        R.width = R.width / 1280 * Screen.width;
        R.height = R.height / 720 * Screen.height;
        return R;
    }

    static public Rect ResAspect(Rect R, float Aspect)
    {
        R.x = R.x / 1280 * Screen.width;
        R.y = R.y / 720 * Screen.height;
        R.width = R.width / 1280 * Screen.width;
        R.height = R.width * Aspect;
        return R;
    }

    /// <summary>
    /// Treats Pos.x and Pos.y as offsets from the canvas centre, so (0, 200, 100, 100) becomes
    /// (590, 510, 100, 100).
    /// </summary>
    static public Rect CenterRect(Rect Pos) => new Rect(1280 / 2 + Pos.x - Pos.width / 2, 720 / 2 + Pos.y - Pos.height / 2, Pos.width, Pos.height);
}
