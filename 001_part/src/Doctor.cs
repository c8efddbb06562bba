/*
 * Drives the chasing figure's behaviour in a Unity scene: a scripted intro run, then a loop that
 * rolls one of four weighted patterns and runs it as a coroutine. Scripted starts PatternChanger,
 * and PatternChanger calls RollPattern and then waits on each pattern coroutine. FixedUpdate
 * checks each physics step whether the figure is inside a camera's view with nothing in between.
 * If so it starts JumpScare for pattern 1 or TensionScare for patterns 2 and 3. Pattern,
 * Coolingdown and the scare flags are shared state, and every coroutine polls them to decide when
 * to stop. The static distance fields are written here and by the patterns.
 */
using UnityEngine;
using System.Collections;
using System;
#pragma warning disable 649

[Serializable]
public class Doctor : MonoBehaviour
{
	// References
	public Timmy TimmyScript;
	public CandleLight Candle;
	[NonSerialized]
	public bool TurnAround;
	public Animator DoctorAnim;
	public GameObject Safety;
	public Transform TimmyTR;
	public CharacterController character;
	public CharacterMotor characterMotor;
	public FirstPersonControl characterMobile;
	public Camera SpawnCamera;
	public MusicChanger MusicManager;
	// Variables
	[NonSerialized]
	public int Pattern = -1; // 0 -> None, 1 -> Pattern 1, 2 -> Pattern 2, 3 -> Pattern 3 (Tension)
	[NonSerialized]
	public static float DistToDoctorMax;
	[NonSerialized]
	public static float DistToDoctor;
	[NonSerialized]
	public static Vector3 DirToDoctor;
	public Vector3 PlayerHeight = new Vector3(0, 1.5f, 0);
	public Camera MainCamera;
	public Transform DoctorCameraTR;
	public Camera DoctorCamera;
	public Renderer DoctorRend;
	public Transform DoctorHead;
	public LayerMask Mask;
	public bool DoctorVisible;
	public bool DoctorVisiblePhysics;
	[NonSerialized]
	public bool Coolingdown;
	/// <summary>
	/// Weights for pattern indices 0 to 3, not probabilities. Start replaces them, so this
	/// initializer only matters before Start runs.
	/// </summary>
	[NonSerialized]
	public static float[] PatternChances = {0.5f, 0.8f, 0.95f, 0.7f};
	[NonSerialized]
	public static float[] PatternDurations = {7.5f, 15, -1f, 20};
	[NonSerialized]
	public static float[] PatternUpdateTime = {-1f, 3f, -1f, 5};
	/// <summary>
	/// Total of PatternChances, the upper bound for the random value in RollPattern. It must be
	/// recomputed whenever the weights change.
	/// </summary>
	[NonSerialized]
	public static float PatternChancesSum;
	[NonSerialized]
	public float MaxRange;
	[NonSerialized]
	public bool FirstEncounterPattern3;
	[NonSerialized]
	public static bool InJumpScare;
	[NonSerialized]
	public bool InTensionScare;
	[NonSerialized]
	public bool InTensionResetting;
	/// <summary>
	/// Tension level from 0 to 1. It drives vignette strength and splash alpha, and reaching 1
	/// loses the game.
	/// </summary>
	[NonSerialized]
	public float TensionT;
	[NonSerialized]
	public bool JumpedHalf;
	[NonSerialized]
	public bool Tension_BlinkedHalf;
	private float LastVibrate;
	// Other
	private float SplashTime;
	[NonSerialized]
	public bool SplashTension;
	public Texture2D[] Splashes;
	
	public virtual void Start()
	{
		// Statics keep their values across scene loads, so they are reset here before anything
		// reads them.
		DistToDoctorMax = 1024;
		DistToDoctor = 1024;
		DirToDoctor = Vector3.forward;
		// Hardcoded.
		PatternChances = new float[]{0.6f,0.5f,0.8f,0.8f};
		PatternDurations = new float[]{7.5f,15,-1f,20};
		PatternUpdateTime = new float[]{-1f,1f,-1f,1.5f};

		InJumpScare = false;

		// Summed after the arrays are replaced. With the weights below the total is 0.6 + 0.5 +
		// 0.8 + 0.8 = 2.7.
		PatternChancesSum = 0;
		foreach (float f in PatternChances)
			PatternChancesSum += f;

		StartCoroutine(Scripted());
	}

	/// <summary>
	/// Polls every frame until another script sets TurnAround, then plays the intro and hands over
	/// to PatternChanger once the intro has finished.
	/// </summary>
	public virtual IEnumerator Scripted()
	{
		while (!TurnAround)
			yield return null;

		DoctorAnim.SetTrigger("Scripted_TurnAround");
		if (PlayerPrefs.GetInt("Quality") != 0)
			TimmyScript.DustStorm.gameObject.SetActive(true);

		Sounds.Static.PanicSwoosh.Play();
		yield return StartCoroutine(TimmyScript.CinematicLookAtDoctor());
		// The Doctor is slicing meat in front of you. So far so good!
		Destroy(Sounds.Static.CuttingFlesh.gameObject);
		Sounds.Static.Heartbeats.Play();
		yield return new WaitForSeconds(0.5f);
		TimmyScript.Blink_Helper();
		Sounds.Static.DoctorIntro.Play(); // Blink down for half of the blink time to play the sound
		yield return new WaitForSeconds(TimmyScript.BlinkTime*0.5f);
		DoctorAnim.SetTrigger("Scripted_Run");
		transform.rotation = Quaternion.identity;
		transform.position = new Vector3 (-19.57f, -0.65f, transform.position.z);
		// Mouse sensitivity is divided by 4 during the run and multiplied back after it, so the
		// two loops must stay paired or sensitivity drifts.
		if (Game.PC)
		{
			foreach (MouseLook c in TimmyScript.LookScriptsPC)
			{
				c.sensitivityX /= 4f;
				c.sensitivityY /= 4f;
			}
		}
		// Runs forward for 5 seconds at 6.5 units per second, about 32.5 units in all. Over the
		// same time the vignette fades from 7 to 0.
		for (float timer = 0; timer < 5; )
		{
			transform.position += transform.forward * 6.5f * Time.deltaTime;
			if (TimmyScript.Vignette)
			{
				TimmyScript.Vignette.intensity = Mathf.Lerp (7, 0, timer / 5);
				TimmyScript.Vignette.chromaticAberration = Mathf.Lerp (30, 0, timer / 5);
			}
			timer += Time.deltaTime;
			yield return null;
		}
		if (TimmyScript.Vignette)
		{
			TimmyScript.Vignette.intensity = 0;
			TimmyScript.Vignette.chromaticAberration = 0;
		}
		if (Game.PC)
		{
			foreach (MouseLook c in TimmyScript.LookScriptsPC)
			{
				c.sensitivityX *= 4f;
				c.sensitivityY *= 4f;
			}
		}
		// From here the figure is idle (Pattern 0), so FixedUpdate skips its visibility checks.
		Destroy(Safety);
		Timmy.Stage = 2;
		Pattern = 0;
		yield return new WaitForSeconds (1);
		ResetPos ();
		Destroy(Sounds.Static.DoctorIntro.gameObject);
		MusicManager.enabled = true;
		// Two minutes of grace pass before any pattern is rolled. PatternChanger is started by
		// name, so its name must not change.
		yield return new WaitForSeconds(120);
		StartCoroutine("PatternChanger");
	}
	
	public virtual void FixedUpdate()
	{
		DoctorVisible = false;
		DoctorVisiblePhysics = false;
		// Pattern is -1 before the intro, 0 when idle and -100 after the fatal jump scare. None of
		// these needs visibility checks.
		if (Pattern <= 0)
		{
			return;
		}
		LookAtTimmy ();
		
		// DirToDoctor is the normalised eye-to-head vector and DistToDoctor is the ray length, so
		// the raycast below covers exactly the gap between the two.
		Vector3 diff = (DoctorHead.position - DoctorCameraTR.position);
		DistToDoctor = diff.magnitude;
		DirToDoctor = new Vector3(diff.x / DistToDoctor, diff.y / DistToDoctor, diff.z / DistToDoctor);
		
		if (Pattern == 1)
		{
			if (IsRenderedFrom (DoctorRend, DoctorCamera))
			{
				DoctorVisible = true;
				// The frustum test only says the bounds are in view. A miss on the Mask layers
				// means no wall blocks the line of sight.
				if (!Physics.Raycast (DoctorCameraTR.position, DirToDoctor, DistToDoctor, Mask))
				{
					DoctorVisiblePhysics = true;
					if (!InJumpScare)
						StartCoroutine (JumpScare ());
				}
			}
			return;
		}
		if (Pattern == 2 || Pattern == 3)
			if (IsRenderedFrom (DoctorRend, MainCamera))
			{
				DoctorVisible = true;
				if (!Physics.Raycast (DoctorCameraTR.position, DirToDoctor, DistToDoctor, Mask))
				{
					DoctorVisiblePhysics = true;
					if (!InTensionScare)
						StartCoroutine (TensionScare ());
				}
			}
	}

	#region Patterns

		/// <summary>
		/// The guard keeps overlapping cooldowns from stacking. Setting Pattern to 0 makes a
		/// running pattern loop exit at its next check.
		/// </summary>
		public virtual IEnumerator Cooldown() // Default Cooldown
	{
		if (Coolingdown)
			yield break;
		Coolingdown = true;
		Pattern = 0;
		ResetPos ();
		yield return new WaitForSeconds (100f);
		Coolingdown = false;
	}

	/// <summary>
	/// Same as the default cooldown but lasts t seconds. PatternChanger passes PatternDurations[0],
	/// which is 7.5.
	/// </summary>
	public virtual IEnumerator Cooldown(float t) // Cooldown With time variable
	{
		if (Coolingdown)
			yield break;
		Coolingdown = true;
		Pattern = 0;
		ResetPos ();
		yield return new WaitForSeconds (t);
		Coolingdown = false;
	}
	
	/// <summary>
	/// Runs until the game is lost. Each pass waits for calm, rolls a pattern and then waits for
	/// that pattern's coroutine to end.
	/// </summary>
	public virtual IEnumerator PatternChanger() // Roll generates the pattern and executes it.
	{
		while (!Game.Lost)
		{
			// Wait while cooling down or while a scare is running
			while (Coolingdown || DoctorVisiblePhysics || InJumpScare || InTensionScare)
				yield return null;
			// Index 0 means no appearance: the figure is parked and the loop idles for a short
			// cooldown.
			Pattern = RollPattern();
			if (Pattern == 0)
				yield return StartCoroutine (Cooldown (PatternDurations [0]));
			else
			{
				if (Pattern == 2)
				{
					while (!TimmyScript.Blinking) // Wait until he is out of sight before spawning
						yield return null;
					// A cooldown may have begun while waiting for the blink. The pattern is then
					// skipped and the loop waits and rolls again.
					if (Coolingdown)
						continue;
					yield return StartCoroutine (Pattern2());
				}
				else if (Pattern == 1)
					yield return StartCoroutine (Pattern1());
				else if (Pattern == 3)
					yield return StartCoroutine (Pattern3 ());
				yield return null;
			}
		}
	}

	/// <summary>
	/// Weighted pick over PatternChances. With weights 0.6, 0.5, 0.8, 0.8 and a draw of 1.0, slot 0
	/// covers 0 to 0.6 and slot 1 covers 0.6 to 1.1, so 1 is returned.
	/// </summary>
	public virtual int RollPattern()
	{
		float RandomValue = UnityEngine.Random.Range(0, PatternChancesSum);
		float LastSum = 0;
		for (int i = 0; i < PatternChances.Length; i++)
		{
			if (RandomValue > LastSum && RandomValue < LastSum + PatternChances[i])
				return i;
			LastSum += PatternChances[i];
		}
		// Reached only when the draw matched no slot, and then treated as the last pattern.
		return PatternChances.Length - 1;
	}

	/// <summary>
	/// Repeatedly moves the figure just off to the side of the view while it is unseen. FixedUpdate
	/// starts the jump scare if the player turns and sees it.
	/// </summary>
	public virtual IEnumerator Pattern1()
	{
		RaycastHit DoctorRay = new RaycastHit();
		float t = 0;
		DoctorAnim.Play("Idle");
		// Time spent being looked at also counts toward t. With update time 1 and duration 15, the
		// loop runs while t is below 14.
		while (t + PatternUpdateTime [1] < PatternDurations [1])
		{
			// Wait until Timmy is not looking at the Doctor
			while (DoctorVisible)
			{
				t += Time.deltaTime;
				yield return null;
			}
			// End if Coolingdown / Executing Was Ended by another function
			if (Coolingdown || Pattern != 1 || InJumpScare)
				yield break;
			// Find spawn position in front of Timmy
			// The viewport x is either 5 or -4, well outside the 0 to 1 view range. This places
			// the spawn point off to one side of the spawn camera.
			Vector3 v3Pos = SpawnCamera.ViewportToWorldPoint (new Vector3(5f - 9 * UnityEngine.Random.Range (0, 2), 0.5f, 10));
			Vector3 dir = v3Pos - TimmyTR.position;
			dir.y = 0;
			dir = dir.normalized;
			// Check if there is space for spawning between us and the wall. Will never spawn at the end of a corridor this way.
			float SpawnDist = 3f;
			// The spawn is 3 units out, or at the wall if one is closer. A wall nearer than 2 ends
			// the pattern, leaving Pattern at 1 until PatternChanger rolls again.
			if (Physics.Raycast (DoctorCameraTR.position, dir, out DoctorRay, SpawnDist, Mask))
			{
				if (DoctorRay.distance < 2f)
					yield break;
				transform.position = DoctorCameraTR.position + dir * DoctorRay.distance - PlayerHeight;
			}
			else
				transform.position = DoctorCameraTR.position + dir * SpawnDist - PlayerHeight;
			// End a spawn in
				
			yield return new WaitForSeconds(PatternUpdateTime [1]);
			t += PatternUpdateTime [1];
		}
		// When the pattern ends normally, it sets the idle state and parks the figure.
		Pattern = 0;
		ResetPos ();
	}

	/// <summary>
	/// Places the figure straight ahead and runs it at the player, who must look away and get clear
	/// to survive. PatternChanger starts it only while the player is blinking.
	/// </summary>
	public virtual IEnumerator Pattern2()
	{
		RaycastHit DoctorRay = new RaycastHit();
		// Find spawn position in front of Timmy
		if (Physics.Raycast (DoctorCameraTR.position, TimmyTR.forward, out DoctorRay, 15f, Mask))
		{
			// At least 10 units of clear corridor are needed. DistToDoctorMax stores the start
			// distance so TensionScare can scale tension against it.
			if (DoctorRay.distance < 10f)
				yield break;
			transform.position = DoctorCameraTR.position + TimmyTR.forward * DoctorRay.distance - PlayerHeight;
			DistToDoctorMax = DoctorRay.distance;
		}
		else
		{
			transform.position = DoctorCameraTR.position + TimmyTR.forward * 15f - PlayerHeight;
			DistToDoctorMax = 15f;
		}
		DoctorVisible = true;
		DoctorAnim.Play("Run");
		Sounds.Static.DoctorRun.Play();
		Vector3 LastMove = TimmyTR.position;
		bool PlayedGrowl = false;
		while (DoctorVisible || (Vector3.Distance (LastMove, TimmyTR.position) < 4f) ) // Keep running until Timmy has moved 4 meters away from where the run started
		{
			Vector3 diff = DoctorHead.position - DoctorCameraTR.position;
			// Height is ignored, so the approach stays on the ground plane.
			diff.y = 0;
			DistToDoctor = diff.magnitude;
			DirToDoctor = new Vector3(diff.x / DistToDoctor, diff.y / DistToDoctor, diff.z / DistToDoctor);
			// Moves 6 units per second toward the player, because DirToDoctor points from the
			// player to the figure.
			transform.position += -DirToDoctor * 6f * Time.deltaTime;
			
			if (DistToDoctor < 2f && !PlayedGrowl)
			{
				Sounds.Static.Growl.Play();
				PlayedGrowl = true;
			}
				
			// A growl plays under 2 units and the game is lost under 1. The cooldown is skipped
			// then, because the coroutine ends here.
			if (DistToDoctor < 1f)
			{
				Sounds.Static.DoctorRun.Stop();
				StartCoroutine(Game.ThisGame.Lose());
				yield break;
			}
			yield return null;
		}
		Sounds.Static.DoctorRun.Stop();
		StartCoroutine(Cooldown());
	}

	/// <summary>
	/// Like pattern 1, but the figure appears a random distance away near the edge of view. Being
	/// seen starts TensionScare rather than a jump scare.
	/// </summary>
	public virtual IEnumerator Pattern3()
	{
		RaycastHit DoctorRay = new RaycastHit();
		float t = 0;
		TensionT = 0;
		JumpedHalf = false;
		Tension_BlinkedHalf = false;
		DoctorAnim.Play("Idle");
		// Calculate MaxRange - MaxRange controlls also the area the Doc spawns in
		MaxRange = Mathf.Lerp(8f, 15f, Candle.Dim);
		FirstEncounterPattern3 = true;
		while (t + PatternUpdateTime [3] < PatternDurations [3])
		{
			// Wait until Timmy is not looking at the Doctor
			while (DoctorVisiblePhysics || InTensionScare)
			{
				t += Time.deltaTime;
				yield return null;
			}
			// End if Coolingdown / Executing Was Ended by another function
			if (Coolingdown || Pattern != 3)
				yield break;
			// Find spawn position in front of Timmy
			// The viewport x is either 1.5 or -0.5, just off either edge of the view.
			Vector3 v3Pos = SpawnCamera.ViewportToWorldPoint(new Vector3(1.5f - 2 * UnityEngine.Random.Range (0, 2), 0.5f, 10));
			Vector3 dir = v3Pos - TimmyTR.position;
			dir.y = 0;
			dir = dir.normalized;
			// The range is drawn between 5 and MaxRange. MaxRange comes from the candle's Dim, so
			// Dim 1 gives 15, and each tension scare in this pattern lowers it by 3 to no less
			// than 5.
			float SpawnRange = UnityEngine.Random.Range(5f, MaxRange);
			// Check if there is space for spawning between us and the wall.
			if (Physics.Raycast (DoctorCameraTR.position, dir, out DoctorRay, SpawnRange, Mask))
			{
				// Too little room is not fatal here: the loop waits one frame and tries a new
				// side.
				if (DoctorRay.distance < 5f)
				{
					t += Time.deltaTime;
					yield return null;
					continue;
				}
				transform.position = DoctorCameraTR.position + dir * DoctorRay.distance - PlayerHeight;
			}
			else
				transform.position = DoctorCameraTR.position + dir * SpawnRange - PlayerHeight;
			// Stored so that TensionScare's half-way jump has a direction even before FixedUpdate
			// refreshes it.
			DirToDoctor = dir;
			// End a spawn in
			
			yield return new WaitForSeconds(PatternUpdateTime [3]);
			t += PatternUpdateTime [3];
			// Waits again after the update delay, so a scare that starts during the delay finishes
			// before the next reposition.
			while (DoctorVisiblePhysics || InTensionScare)
			{
				t += Time.deltaTime;
				yield return null;
			}
		}
		Pattern = 0;
		ResetPos ();
	}

	#endregion

	#region Scares

	/// <summary>
	/// The second jump scare of the game is fatal. The first pushes the player back, flashes a
	/// full-screen texture, blinks, and starts the default cooldown and the candle turning off.
	/// </summary>
	public virtual IEnumerator JumpScare()
	{
		InJumpScare = true;
		Game.JumpScaresCnt++;
		if (Game.PC)
		{
			foreach (MouseLook c in TimmyScript.LookScriptsPC)
			{
				c.sensitivityX /= 4f;
				c.sensitivityY /= 4f;
			}
			if (TimmyScript.Vignette)
			{
				TimmyScript.Vignette.intensity = 7f;
				TimmyScript.Vignette.chromaticAberration = 40f;
			}
		}
		yield return new WaitForSeconds (0.3f);
		if (Game.JumpScaresCnt == 2) // kill timmy
		{
			StartCoroutine(Game.ThisGame.Lose());
			Pattern = -100;
			yield break;
		}
		// Knockback of 12.5 units per second away from the figure. PC uses the motor and mobile
		// uses the touch controller.
		if (Game.PC)
			characterMotor.SetVelocity (-12.5f * TimmyTR.forward);
		else
			characterMobile.KnockBackVelocity += -12.5f * TimmyTR.forward;

		TimmyScript.Blink_Stop ();
		Sounds.Static.JumpScareSound.Play ();
		// Overwrites slot 0 of the NGUI function list with a full-screen texture from
		// StaticTextures[1].
		NGUI.GUIFunctions [0] = new NGUITexture (0, new Rect (0, 0, Screen.width, Screen.height), 0.5f, 4, 0.5f, NGUI.StaticTextures [1]);
		yield return new WaitForSeconds (0.5f);
		TimmyScript.Blink_Helper ();
		StartCoroutine (Sounds.MusicTimeOut (30));
		Sounds.Static.Heartbeats.Play ();
		yield return new WaitForSeconds (0.35f);
		InJumpScare = false;
		// InJumpScare is cleared before the 10-second wait, so patterns may roll again while
		// sensitivity and vignette are still reduced.
		StartCoroutine (Cooldown ());
		StartCoroutine (Candle.TurnOff ());
		yield return new WaitForSeconds (10);
		if (Game.PC)
		{
			foreach (MouseLook c in TimmyScript.LookScriptsPC)
			{
				c.sensitivityX *= 4f;
				c.sensitivityY *= 4f;
			}
			if (TimmyScript.Vignette)
			{
				TimmyScript.Vignette.intensity = 0;
				TimmyScript.Vignette.chromaticAberration = 0;
			}
		}
	}

	/// <summary>
	/// Builds tension while the figure stays in clear sight and loses the game at 1. When sight is
	/// broken it hands over to TensionScare_Reset, which drains the tension.
	/// </summary>
	public virtual IEnumerator TensionScare()
	{
		// A reset still running would later multiply sensitivity back. Stopping it through
		// ForceReset, which restores sensitivity itself, keeps the divide below balanced.
		if (InTensionResetting)
			TensionScare_ForceReset();
		InTensionScare = true;
		StartCoroutine (Candle.TurnOff ());
		// Each scare in pattern 3 brings later spawns closer.
		if (Pattern == 3)
			MaxRange = Util.AtLeast (MaxRange - 3f, 5);
		if (Game.PC)
		{
			foreach (MouseLook c in TimmyScript.LookScriptsPC)
			{
				c.sensitivityX /= 4f;
				c.sensitivityY /= 4f;
			}
		}
		SplashTension = true;
		float SplashMaxValue = 0.75f;
		Sounds.Static.Music.Stop();
		Sounds.Static.TensionSound.volume = 1;
		Sounds.Static.TensionSound.Play();
		if (Time.time - LastVibrate > 10)
			LastVibrate = Time.time;
		if (Pattern == 2)
			TensionT = 0;
		while (DoctorVisiblePhysics)
		{
			// Pattern 2 ties tension to distance: with a start of 15 and the figure at 6, TensionT
			// is 0.6.
			if (Pattern == 2)
				TensionT = 1.0f - DistToDoctor / DistToDoctorMax;
			else if (Pattern == 3)
			{
				// Rises at 0.35 per second. The blink comes at 0.375 after about 1.07 s and the
				// jump at 0.5 after about 1.43 s. The jump adds 0.2, so the game is lost about
				// 0.86 s later.
				TensionT += Time.deltaTime * 0.35f;
				if (FirstEncounterPattern3 && IsRenderedFrom (DoctorRend, DoctorCamera))
				{
					Sounds.Static.Sudden3.Play();
					FirstEncounterPattern3 = false;
				}
				if (!Tension_BlinkedHalf && TensionT > 0.5f*0.75f)
				{
					TimmyScript.Blink_Helper();
					Tension_BlinkedHalf = true;
				}
				// Moves the figure to 3 units from the eye, slightly below standing height, along
				// the last known direction.
				if (!JumpedHalf && TensionT > 0.5f)
				{
					Vector3 TempDir = DirToDoctor;
					TempDir.y = 0;
					transform.position = DoctorCameraTR.position + TempDir* 3f - PlayerHeight + new Vector3 (0, -0.55f);
					TensionT += 0.2f;
					JumpedHalf = true;
				}
			}
			SplashTime = TensionT * SplashMaxValue;
			
			if (TimmyScript.Vignette)
			{
				TimmyScript.Vignette.intensity = Mathf.Lerp (0, 7, TensionT);
				TimmyScript.Vignette.chromaticAberration = Mathf.Lerp (0, 30, TensionT);
			}

			// The coroutine ends without clearing InTensionScare or the splash.
			if (TensionT >= 1f)
			{
				StartCoroutine(Game.ThisGame.Lose());
				yield break;
			}
			yield return null;
		}
		if (!Sounds.Static.Heartbeats.isPlaying)
			Sounds.Static.Heartbeats.Play();
		InTensionScare = false;
		StartCoroutine("TensionScare_Reset", SplashMaxValue);
	}

	/// <summary>
	/// Drains tension at 0.5 per second, so a level of 0.7 takes 1.4 s. It fades the vignette and
	/// sound, then restores sensitivity and music.
	/// </summary>
	public virtual IEnumerator TensionScare_Reset(float SplashMaxValue)
	{
		InTensionResetting = true;
		while (TensionT > 0)
		{
			// TensionT can end slightly below 0, and Pattern 3 sets it back to 0 when it next
			// starts.
			TensionT -= Time.deltaTime * 0.5f;
			SplashTime = TensionT * SplashMaxValue;
			if (TimmyScript.Vignette)
			{
				TimmyScript.Vignette.intensity = Mathf.Lerp (0, 7, TensionT);
				TimmyScript.Vignette.chromaticAberration = Mathf.Lerp (0, 30, TensionT);
			}
			Sounds.Static.TensionSound.volume -= Time.deltaTime*0.5f;
			yield return null;
		}
		JumpedHalf = false;
		Tension_BlinkedHalf = false;
		Sounds.Static.TensionSound.Stop();
		StartCoroutine (Sounds.MusicTimeOut (10f));
		if (Game.PC)
		{
			foreach (MouseLook c in TimmyScript.LookScriptsPC)
			{
				c.sensitivityX *= 4f;
				c.sensitivityY *= 4f;
			}
		}
		SplashTension = false;
		InTensionResetting = false;
	}

	/// <summary>
	/// Stops a running reset by name and restores sensitivity and vignette at once. Tension, splash
	/// and sound are left for the next scare to overwrite.
	/// </summary>
	public virtual void TensionScare_ForceReset()
	{
		StopCoroutine("TensionScare_Reset");
		InTensionResetting = false;
		if (Game.PC)
		{
			foreach (MouseLook c in TimmyScript.LookScriptsPC)
			{
				c.sensitivityX *= 4f;
				c.sensitivityY *= 4f;
			}
			if (TimmyScript.Vignette)
			{
				TimmyScript.Vignette.intensity = 0;
				TimmyScript.Vignette.chromaticAberration = 0;
			}
		}
	}

	/// <summary>
	/// Draws the splash texture with alpha equal to SplashTime, which is at most 0.75, then
	/// restores full opacity for other GUI calls.
	/// </summary>
	public virtual void OnGUI()
	{
		if (SplashTension)
		{
			GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, SplashTime);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Splashes[0]);
			GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);
		}
	}

	#endregion

	public virtual void Spawn(Vector3 dir)
	{
		
	}

	/// <summary>
	/// Parks the figure far outside the level so the frustum tests fail while it is idle.
	/// </summary>
	public virtual void ResetPos()
	{
		transform.position = new Vector3(-10000, 0, -10000);
	}
	
	/// <summary>
	/// Turns only around the vertical axis. Target is zero when the two positions share x and z.
	/// </summary>
	public virtual void LookAtTimmy()
	{
		Vector3 target = TimmyTR.position - transform.position;
		target.y = 0;
		transform.rotation = Quaternion.LookRotation (target);
	}
	// USE: IsRenderedFrom(DoctorRend, DoctorCamera);
	public static bool IsRenderedFrom(Renderer renderer, Camera camera)
	{
		// A bounds-against-frustum test only. It ignores occlusion, which is why callers follow it
		// with a raycast.
		var planes = GeometryUtility.CalculateFrustumPlanes(camera);
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}
}
