using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, grouped, one path each.</summary>
public class RuleTests
{
	[Fact]
	public void Captions_FadeInHoldAndFadeOut_ThenClearTheirSlotAtFinalTime()
	{
		Play.InProcess();
		NGUI.StaticStyles = new[] { new GUIStyle() };
		NGUI.GUIFunctions = new NGUIParent[4];
		var caption = new NGUIText(2, new Rect(), 1, 2, 0, 1, new Color(1, 1, 1), "caption");
		NGUI.GUIFunctions[2] = caption;
		var listen = NGUI.GUIListen(2);
		var alpha = new List<float>();
		foreach (var step in new[] { 0.5f, 2f, 1f, 5f })
		{
			caption.Execute(step);
			alpha.Add(NGUI.StaticStyles[0].normal.textColor.a);
			if (step < 5) Assert.True(listen.MoveNext());
		}
		Assert.Equal(new[] { 0.5f, 1f, 0.5f, 0f }, alpha);
		Assert.Null(NGUI.GUIFunctions[2]);
		Assert.False(listen.MoveNext());
	}
}
