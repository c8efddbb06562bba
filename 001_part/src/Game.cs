/*
 * Holds the round's shared static state (loss flag, pumpkin counts, key and note flags, pause
 * state) and runs pausing, winning and losing. Start resets that state, along with statics on
 * CandleLight and Timmy, because static fields keep their values across scene loads. Win and Lose
 * save the pumpkin score before loading another scene; Lose first plays a closing-eyelid blackout
 * and the end text. OnGUI draws the pumpkin counter, the black screen and the pause menu.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Game : MonoBehaviour
{
    /// <summary>
    /// Set by both Win and Lose; once true, OnGUI stops drawing the pumpkin counter.
    /// </summary>
    public static bool Lost;

    public static int CollectedPumpkinsCnt;
    /// <summary>
    /// Reset to 0 in Start, then raised by each TotalPumpkins component by the number in its
    /// object's name.
    /// </summary>
    public static int TotalPumpkinsCnt;

    public static bool PC;

    /// <summary>
    /// 0 plays the opening and 1 skips it, read from PlayerPrefs "PlayIntro" when asked, so it
    /// holds the current value whatever order the scripts start in.
    /// </summary>
    public static int SkipCutscene => PlayerPrefs.GetInt("PlayIntro") == 1 ? 0 : 1;

    public static int JumpScaresCnt;
    /// <summary>
    /// Points at the most recently started Game.
    /// </summary>
    public static Game ThisGame;

    public static bool KeyObtained;
    public static bool NoteOpen;

    public Timmy TimmyScript;

    public bool isPC;

    public AudioClip LoseMusic;

    public GameObject CanPause;

    public static bool Paused;
    public Texture2D[] PauseResume;

    public AudioListener Audio;

    /// <summary>
    /// Set once the eyelids close in Lose. From then on OnGUI draws the black texture instead of
    /// the counter, and the pause menu can still draw over it.
    /// </summary>
    private bool RenderBlack;
    public Texture2D Black;

    public virtual void Start()
    {
        Screen.lockCursor = true;

        Game.PC = isPC;

        Game.Lost = false;

        Game.CollectedPumpkinsCnt = 0;
        Game.TotalPumpkinsCnt = 0;
        Game.JumpScaresCnt = 0;

        Game.KeyObtained = false;
        Game.NoteOpen = false;

        CandleLight.HaveCandle = false;
        CandleLight.CandleOn = false;

        Timmy.Stage = 0;

        Game.ThisGame = this;
        // Needs an object tagged Player that has a Timmy component; Lose, PauseGame and ResumeGame
        // all use this reference.
        TimmyScript = (Timmy)GameObject.FindWithTag("Player").GetComponent(typeof(Timmy));
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            if (!Game.Paused) PauseGame();
            else ResumeGame();

        // Relocks the cursor whenever it has come unlocked while the game is not paused.
        if (!Game.Paused && !Screen.lockCursor) Screen.lockCursor = true;
    }

    public virtual void SavePumpkins()
    {
        // Always stores the latest count in Pumpkins, and raises BestPumpkins only for a strictly
        // higher count; with 5 collected and a best of 7, only Pumpkins changes.
        PlayerPrefs.SetInt("Pumpkins", Game.CollectedPumpkinsCnt);

        if (Game.CollectedPumpkinsCnt > PlayerPrefs.GetInt("BestPumpkins"))
            PlayerPrefs.SetInt("BestPumpkins", Game.CollectedPumpkinsCnt);
    }

    public virtual IEnumerator Win(Transform WinTR)
    {
        Lost = true;

        PlayerPrefs.SetInt("GameCompleted", PlayerPrefs.GetInt("GameCompleted") + 1);

        SavePumpkins();

        yield return new WaitForSeconds(2);

        Application.LoadLevel("Win");
    }

    public virtual IEnumerator Lose()
    {
        Lost = true;

        Timmy TS = TimmyScript;
        // Stops every repeating Invoke on Timmy before the loss sequence plays.
        TS.CancelInvoke();

        SavePumpkins();

        Doctor DoctorScript = (Doctor)GameObject.FindWithTag("Doctor").GetComponent(typeof(Doctor));

        DoctorScript.TensionScare_ForceReset();
        DoctorScript.SplashTension = false;

        Sounds.Static.TensionSound.Stop();

        Object.Destroy(Sounds.Static.Music.transform.GetComponent(typeof(MusicChanger)));

        Sounds.Static.Music.clip = this.LoseMusic;

        Sounds.Static.Music.volume = 1.0f;

        Sounds.Static.Music.Play();

        // Clears every NGUI slot so that only the overlay and end text set below are shown.
        for (int N = 0; N < NGUI.GUIFunctions.Length; N++) NGUI.GUIFunctions[N] = null;

        foreach(var C in TS.LookScripts) C.enabled = false;

        if (!Game.PC) TS.JoySticks.SetActive(false);

        Sounds.Static.SliceSound.Play();

        NGUI.GUIFunctions[0] = new NGUITexture(0, new Rect(0, 0, Screen.width, Screen.height), 0.25f, 4, 0.5f, NGUI.StaticTextures[2]);

        TS.Blink_Stop();

        // Closes both eyelids over 0.25 s: Interp runs from 0 toward 1 and is eased by TS.Smooth.
        // Lid 0 moves between EyelidsPos[0] and [1], and lid 1 between [2] and [3].
        float t = 0;
        float HalfBlink = 0.25f;
        float Interp = 0;

        while (t < HalfBlink)
        {
            Interp = Util.AtMost(t / HalfBlink, 1);

            {
                var Pos = TS.Eyelids[0].localPosition;

                Pos.y = Mathf.Lerp(TS.EyelidsPos[0], TS.EyelidsPos[1], TS.Smooth(Interp));

                TS.Eyelids[0].localPosition = Pos;
            }

            {
                var Pos = TS.Eyelids[1].localPosition;

                Pos.y = Mathf.Lerp(TS.EyelidsPos[2], TS.EyelidsPos[3], TS.Smooth(Interp));

                TS.Eyelids[1].localPosition = Pos;
            }

            t += Time.deltaTime;

            yield return null;
        }

        // From here OnGUI covers the screen with the black texture.
        RenderBlack = true;

        yield return new WaitForSeconds(4);

        NGUI.GUIFunctions[1] = new NGUITextScroll(1, NGUI.CenterRes(new Rect(0, -150, 100, 100)), 0.75f, 4, 0, 1.25f, NGUI.StaticColors[0], "Sleep tight, Timothy", 0, 20);

        // Waiting on GUIListen lets each line finish before the next one replaces slot 1.
        yield return StartCoroutine(NGUI.GUIListen(1));

        yield return new WaitForSeconds(0.5f);

        NGUI.GUIFunctions[1] = new NGUITextScroll(1, NGUI.CenterRes(new Rect(0, -150, 100, 100)), 1.5f, 2, 0, 1.75f, NGUI.StaticColors[0], "1656 - 1666", 0, 10);

        yield return StartCoroutine(NGUI.GUIListen(1));

        yield return new WaitForSeconds(2);

        NGUI.GUIFunctions[1] = new NGUITextScroll(1, NGUI.CenterRes(new Rect(0, -150, 100, 100)), 0.75f, 4, 0, 1.25f, NGUI.StaticColors[5], "Total Pumpkins Collected : " + Game.CollectedPumpkinsCnt, 0, 20);

        yield return StartCoroutine(NGUI.GUIListen(1));

        Application.LoadLevel("Lost");
    }

    public virtual void PauseGame()
    {
        SavePumpkins();

        // Lets the device sleep while paused; ResumeGame sets NeverSleep again.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        foreach(var U in TimmyScript.LookScriptsPC)
            U.enabled = false;

        Game.Paused = true;

        // With timeScale at 0, FixedUpdate and WaitForSeconds stop advancing, while Update and
        // OnGUI keep running, so Escape and the menu buttons still work.
        Time.timeScale = 0;
        AudioListener.pause = true;

        Screen.lockCursor = false;
    }

    public virtual void ResumeGame()
    {
        Screen.lockCursor = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        foreach (var U in TimmyScript.LookScriptsPC)
            U.enabled = true;

        Game.Paused = false;

        Time.timeScale = 1;
        AudioListener.pause = false;
    }

    public virtual void OnGUI()
    {
        if (RenderBlack)
        {
            GUI.depth = 100;

            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Black);
        }
        else
        {
            if (Timmy.Stage > 2 && !Lost)
            {
                NGUI.StaticStyles[1].fontSize = (int)(NGUI.baseCharSize * 0.75f);

                NGUI.StaticStyles[1].normal.textColor = NGUI.StaticColors[5];

                // Res converts the rect, then x is moved left by its width so that the label's
                // right edge sits at the converted 1280.
                Rect R = NGUI.Res(new Rect(1280, 8, 128, 64));

                R.x -= R.width;

                GUI.Label(R, CollectedPumpkinsCnt + "/" + TotalPumpkinsCnt, NGUI.StaticStyles[1]);
            }
        }

        if (Game.Paused)
        {
            NGUI.StaticStyles[1].fontSize = NGUI.baseCharSize;

            NGUI.StaticStyles[1].normal.textColor = NGUI.StaticColors[0];

            if (GUI.Button(NGUI.ResAspect(new Rect(16, 16, 64, 64), 1.0f), PauseResume[1], NGUI.StaticStyles[0])) ResumeGame();

            if (GUI.Button(NGUI.CenterRes(new Rect(0, -64, 256, 128)), "Resume", NGUI.StaticStyles[1])) ResumeGame();

            if (GUI.Button(NGUI.CenterRes(new Rect(0, 64, 300, 128)), "Main Menu", NGUI.StaticStyles[1]))
            {
                // Resumes first because timeScale and AudioListener.pause carry over into the next
                // scene, which would otherwise start frozen and silent.
                ResumeGame();
                Application.LoadLevel("Start Menu");
            }
        }
    }
}
