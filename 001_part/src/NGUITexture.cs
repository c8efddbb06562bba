/*
 * Draws a texture that fades in and out in one NGUI slot, scaling the fade value by MaxAlpha.
 * Execute changes GUI.color only around its own draw and clears its slot once t equals FinalTime.
 */
using System;
using UnityEngine;

[Serializable]
public class NGUITexture : NGUIParent
{
    protected Rect Pos;
    protected float MaxAlpha;
    protected Texture2D Tex;

    public NGUITexture(int ID, Rect Pos, float MaxAlpha, Texture2D Tex)
    {
        this.ID = ID;
        this.Pos = Pos;
        FadeTime = 0.5f;
        ReadTime = 2f;
        this.MaxAlpha = MaxAlpha;
        this.Tex = Tex;
        FinalTime = 3;
    }

    public NGUITexture(int ID, Rect Pos, float FadeTime, float ReadTime, float MaxAlpha, Texture2D Tex)
    {
        this.ID = ID;
        this.Pos = Pos;
        this.FadeTime = FadeTime;
        this.ReadTime = ReadTime;
        this.MaxAlpha = MaxAlpha;
        this.Tex = Tex;
        FinalTime = 2 * FadeTime + ReadTime;
    }

    public override void Execute(float deltaTime)
    {
        Fade(deltaTime);
        float ConAlpha = Interp * MaxAlpha;
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, ConAlpha);
        GUI.DrawTexture(Pos, Tex);
        // Restores alpha to 1 so that later GUI drawing in the same pass is not faded.
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);

        if (t == FinalTime) NGUI.GUIFunctions[ID] = null;
    }
}
