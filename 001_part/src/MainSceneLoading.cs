/*
 * Shows a loading screen while MainScene loads in the background: a random tip, a banner ad and a
 * label whose dots cycle once per second. Start sets the font size, picks the tip and starts the
 * Loading coroutine before the load begins. OnGUI draws both labels every GUI pass from the shared
 * Style.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MainSceneLoading : MonoBehaviour
{
    private string LoadingText = "Loading . . .";
    public string[] Tips;
    public float[] TipOffsets;
    private string Tip;
    private float TipOffset;
    private float baseCharacterSize;
    public GUIStyle Style;
    public Color[] StyleColors;

    public virtual IEnumerator Start()
    {
        // Font size scales with screen width against a 1280-pixel base, so a 1920-wide screen
        // gives 80 × 1.5 = 120.
        baseCharacterSize = 80f * (Screen.width / 1280f);
        // One index picks both the tip and its offset, so TipOffsets needs at least as many
        // entries as Tips; an empty Tips array throws here.
        int TipIndex = UnityEngine.Random.Range(0, Tips.Length);
        Tip = Tips[TipIndex];
        TipOffset = TipOffsets[TipIndex];
        AdmobAd.Instance().ShowBannerAd();
        Style.fontSize = (int) baseCharacterSize;
        StartCoroutine(Loading());
        // Lives through the load it waits for, then goes once the banner is hidden.
        DontDestroyOnLoad(gameObject);
        AsyncOperation asyncOperation = Application.LoadLevelAsync("MainScene");
        yield return asyncOperation;
        AdmobAd.Instance().HideBannerAd();
        Destroy(gameObject);
    }

    /// <summary>
    /// Advances the dots once per second and never ends on its own.
    /// </summary>
    public virtual IEnumerator Loading()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            LoadingText = "Loading";
            yield return new WaitForSeconds(1f);
            LoadingText = "Loading .";
            yield return new WaitForSeconds(1f);
            LoadingText = "Loading . .";
            yield return new WaitForSeconds(1f);
            LoadingText = "Loading . . .";
        }
    }

    public virtual void OnGUI()
    {
        // StyleColors needs two entries: the first for the loading text, the second for the tip,
        // which is drawn at half size.
        Style.normal.textColor = StyleColors[0];
        Style.fontSize = (int) baseCharacterSize;
        GUI.Label(NGUI.CenterRes(new Rect(-64f, 0.0f, 100f, 100f)), LoadingText, Style);
        Style.normal.textColor = StyleColors[1];
        Style.fontSize = (int) (baseCharacterSize * 0.5);
        GUI.Label(NGUI.CenterRes(new Rect(TipOffset, 350f, 100f, 100f)), Tip, Style);
    }
}
