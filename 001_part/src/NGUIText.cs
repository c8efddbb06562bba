/*
 * Draws one text label that fades in and out while occupying one NGUI slot. Each Execute advances
 * the fade and applies Interp as the text alpha. It then draws the label and clears its own slot
 * once t equals FinalTime.
 */
using System;
using UnityEngine;

[Serializable]
public class NGUIText : NGUIParent
{
    protected int charSize;
    protected Rect Pos;
    protected GUIStyle Style;
    protected Color color;
    protected string Text;

    public NGUIText(int ID, Rect Pos, Color color, string Text)
    {
        this.ID = ID;
        this.Pos = Pos;
        FadeTime = 0.5f;
        ReadTime = 2f;
        Style = NGUI.StaticStyles[0];
        charSize = NGUI.baseCharSize;
        this.color = color;
        this.Text = Text;
        // This fixed total of 3 seconds equals 2 * 0.5 + 2 for the default fade and read times.
        FinalTime = 3; 
    }

    public NGUIText(int ID, Rect Pos, float FadeTime, float ReadTime, Color color, String Text)
    {
        this.ID = ID;
        this.Pos = Pos;
        this.FadeTime = FadeTime;
        this.ReadTime = ReadTime;
        Style = NGUI.StaticStyles[0];
        charSize = NGUI.baseCharSize;
        this.color = color;
        this.Text = Text;
        FinalTime = 2 * FadeTime + ReadTime;
    }

    public NGUIText(int ID, Rect Pos, float FadeTime, float ReadTime, int Style, float charSize, Color color, String Text)
    {
        this.ID = ID;
        this.Pos = Pos;
        this.FadeTime = FadeTime;
        this.ReadTime = ReadTime;
        this.Style = NGUI.StaticStyles[Style];
        // charSize acts as a multiplier on the screen-scaled base size, so 0.75 with baseCharSize
        // 80 gives 60.
        this.charSize = (int)(NGUI.baseCharSize * charSize);
        this.color = color;
        this.Text = Text;
        FinalTime = 2 * FadeTime + ReadTime;
    }

    public override void Execute(float deltaTime)
    {
        Fade(deltaTime);
        color.a = Interp;
        // Style is a shared GUIStyle taken from StaticStyles, so its size and colour are set again
        // on every call before drawing.
        Style.fontSize = charSize;
        Style.normal.textColor = color;
        GUI.Label(Pos, Text, Style);
        if (t == FinalTime) NGUI.GUIFunctions[ID] = null;
    }
}
