/*
 * Draws a fading text label that drifts across the screen in one NGUI slot. The constructors copy
 * the start position into float fields. Each Execute advances the fade and moves that position by
 * speed times deltaTime. It then applies Interp as alpha, draws the label, and clears its slot
 * once t equals FinalTime.
 */
using System;
using UnityEngine;

[Serializable]
public class NGUITextScroll : NGUIParent
{
    protected int charSize;
    protected Rect Pos;
    protected GUIStyle Style;
    protected Color color;
    protected string Text;
    /// <summary>
    /// These speeds are in GUI pixels per second, because Pos goes to GUI.Label without further
    /// scaling.
    /// </summary>
    protected float ScrollSpeedX, ScrollSpeedY;

    /// <summary>
    /// This running position is kept apart from Pos and copied into it each frame.
    /// </summary>
    protected float PosX, PosY;

    public NGUITextScroll(int ID, Rect Pos, Color color, string Text, float ScrollSpeedX, float ScrollSpeedY)
    {
        this.ID = ID;
        this.Pos = Pos;
        FadeTime = 0.5f;
        ReadTime = 2f;
        Style = NGUI.StaticStyles[0];
        charSize = NGUI.baseCharSize;
        this.color = color;
        this.Text = Text;
        this.ScrollSpeedX = ScrollSpeedX;
        this.ScrollSpeedY = ScrollSpeedY;
        FinalTime = 3;

        PosX = Pos.x; PosY = Pos.y;
    }

    public NGUITextScroll(int ID, Rect Pos, float FadeTime, float ReadTime, Color color, String Text, float ScrollSpeedX, float ScrollSpeedY)
    {
        this.ID = ID;
        this.Pos = Pos;
        this.FadeTime = FadeTime;
        this.ReadTime = ReadTime;
        Style = NGUI.StaticStyles[0];
        charSize = NGUI.baseCharSize;
        this.color = color;
        this.Text = Text;
        this.ScrollSpeedX = ScrollSpeedX;
        this.ScrollSpeedY = ScrollSpeedY;
        FinalTime = 2 * FadeTime + ReadTime; 

        PosX = Pos.x; PosY = Pos.y;
    }

    public NGUITextScroll(int ID, Rect Pos, float FadeTime, float ReadTime, int Style, float charSize, Color color, String Text, float ScrollSpeedX, float ScrollSpeedY)
    {
        this.ID = ID;
        this.Pos = Pos;
        this.FadeTime = FadeTime;
        this.ReadTime = ReadTime;
        this.Style = NGUI.StaticStyles[Style];
        this.charSize = (int)(NGUI.baseCharSize * charSize);
        this.color = color;
        this.Text = Text;
        this.ScrollSpeedX = ScrollSpeedX;
        this.ScrollSpeedY = ScrollSpeedY;
        FinalTime = 2 * FadeTime + ReadTime;

        PosX = Pos.x; PosY = Pos.y;
    }

    public override void Execute(float deltaTime)
    {
        Fade(deltaTime);

        PosX += deltaTime * ScrollSpeedX;
        // For example, ScrollSpeedY 10 over a 5.5-second life (fade 1, read 3.5) moves the label
        // about 55 pixels down the screen.
        PosY += deltaTime * ScrollSpeedY;
        Pos.x = PosX; Pos.y = PosY;

        color.a = Interp;
        Style.fontSize = charSize;
        // The GUIStyle is shared, so its size and colour are rewritten before every draw.
        Style.normal.textColor = color;
        GUI.Label(Pos, Text, Style);
        if (t == FinalTime) NGUI.GUIFunctions[ID] = null;
    }
}
