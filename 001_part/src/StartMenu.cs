/*
 * Runs the start menu: the camera swings back and forth, buttons wiggle while the pointer is over
 * them, and releasing the mouse over a named object acts on it. An options panel slides in to edit
 * quality, brightness, AO, motion blur and effects, which are written to PlayerPrefs when leaving
 * it. A tutorial drawn in OnGUI blocks menu input while open and can be run before the game scene
 * loads. Hover state lives in WiggleStates, which Update clears every frame; a Wiggle coroutine
 * per button reads it to decide when to settle.
 */
using UnityEngine;
using System.Collections;

public class StartMenu : MonoBehaviour
{
	public Vector3 AngleMin;
	public Vector3 AngleMax;
	public float RotationSpeed;
	float CurrentAngle;
	Quaternion AngleMinQ;
	Quaternion AngleMaxQ;
	/// <summary>
	/// Indexes 0 to 3 are Start, Options, Tutorial and Quit; WiggleStates means the button is
	/// hovered this frame, WiggleingStates means its Wiggle coroutine is running.
	/// </summary>
	public bool[] WiggleStates = new bool[4];
	public bool[] WiggleingStates = new bool[4];
	public float WiggleValue = 0.2F;
	public float WiggleSpeed = 2;
	public Transform StartButtons;
	public Transform OptionsButtons;
	/// <summary>
	/// Index 0 and 1 are the main buttons shown and hidden; index 3 and 2 are the options buttons
	/// hidden and shown.
	/// </summary>
	public Vector3[] Positions;
	[System.NonSerialized]
	public int qualityLevel = 2;
	public TextMesh QualityText;
	public string[] QualityNames;
	public Color AmbientDefault;
	public Color AmbientBoost;
	public int AO_On;
	public GameObject AO_Cross;
	
	public int MB_On;
	public GameObject MB_Cross;
	
	public int EFF_On;
	public GameObject EFF_Cross;
	
	public Texture2D GooglePlay;
	public Ray TapRay;
	public RaycastHit TapHit;
	[System.NonSerialized]
	public bool MenuActive = true;
	
	public Transform Slider;
	public Vector2 SliderMinMaxX;
	[System.NonSerialized]
	public float SliderValue = 0.5F;
	Vector3 LastMouse;
	Vector3 DeltaMouse;
	/// <summary>
	/// When set, Start skips the automatic quality and effects sync and applies the stored quality
	/// level instead.
	/// </summary>
	public bool Web;
	
	public bool TutorialOn;
	public Texture2D[] TutorialButtons;
	public Texture2D[] Pages;
	public int CurrentPage;
	
	public virtual void Start()
	{
		Screen.lockCursor = false;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		
		AngleMinQ = Quaternion.Euler(AngleMin);
		AngleMaxQ = Quaternion.Euler(AngleMax);
		QualityNames = QualitySettings.names;

		qualityLevel = PlayerPrefs.GetInt("Quality");

		// On other builds the active quality level wins over the stored one and is written back.
		if(!Web)
		{
			if(qualityLevel != QualitySettings.GetQualityLevel())
			{
				qualityLevel = QualitySettings.GetQualityLevel();
				PlayerPrefs.SetInt("Quality", QualitySettings.GetQualityLevel());
			}
			
			// Only while the player has never toggled a setting is it derived from quality: AO and
			// effects on at level 2 or above, motion blur only at level 4.
			if(PlayerPrefs.GetInt("ChangedAO") == 0)
			{
				if(qualityLevel >= 2)
					PlayerPrefs.SetInt("AO", 1);
				else
					PlayerPrefs.SetInt("AO", 0);
			}
			
			if(PlayerPrefs.GetInt("ChangedEffects") == 0)
			{
				if(qualityLevel >= 2)
					PlayerPrefs.SetInt("Effects", 1);
				else
					PlayerPrefs.SetInt("Effects", 0);
			}
			
			if(PlayerPrefs.GetInt("ChangedMotionBlur") == 0)
			{
				if(qualityLevel == 4)
					PlayerPrefs.SetInt("MotionBlur", 1);
				else
					PlayerPrefs.SetInt("MotionBlur", 0);
			}
		}
		
		QualityText.text = "<color=red>O</color> Quality : " + QualityNames[qualityLevel] + " <color=red>O</color>";
		if(Web && qualityLevel != 2)
			QualitySettings.SetQualityLevel(qualityLevel, true);

		SliderValue = PlayerPrefs.GetFloat("Brightness");
		// The stored 0 to 1 brightness maps to the slider's x: with a range of -1 to 1, a value of
		// 0.25 gives -0.5.
		var X = Mathf.Lerp(SliderMinMaxX.x, SliderMinMaxX.y, SliderValue);
		Slider.localPosition = new Vector3(X, Slider.localPosition.y, Slider.localPosition.z);
		
		RenderSettings.ambientLight = AmbientDefault + AmbientBoost*SliderValue;
		
		AO_On = PlayerPrefs.GetInt("AO");
		
		if(AO_On == 1)
			AO_Cross.SetActive(true);
		else
			AO_Cross.SetActive(false);
		
		MB_On = PlayerPrefs.GetInt("MotionBlur");
		
		if(MB_On == 1)
			MB_Cross.SetActive(true);
		else
			MB_Cross.SetActive(false);
		
		EFF_On = PlayerPrefs.GetInt("Effects");
		
		if(EFF_On == 1)
			EFF_Cross.SetActive(true);
		else
			EFF_Cross.SetActive(false);
		
		StartCoroutine("CameraPingPong");
	}
	
	public virtual void Update()
	{
		if(TutorialOn)
			return;
		
		// Resetting LastMouse on the press frame makes the first delta zero, so a press does not
		// jump the slider.
		if(Input.GetMouseButtonDown(0))
			LastMouse = Input.mousePosition;
			
		DeltaMouse = Input.mousePosition - LastMouse;
			
		LastMouse = Input.mousePosition;
		
		// Clearing hover every frame means only the object under the pointer now keeps its flag,
		// which lets Wiggle see when the pointer leaves.
		ResetWiggles();
		
		TapRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		if (Physics.Raycast(TapRay, out TapHit, 10))
		{
			var G = TapHit.collider.gameObject;
			
			if(MenuActive)
			{
				if(G.name == "Start")
				{
					CheckWiggle(G, 0);
				}
				else if (G.name == "Options")
				{
					CheckWiggle(G, 1);
				}
				else if (G.name == "Tutorial")
				{
					CheckWiggle(G, 2);
				}
				else if (G.name == "Quit")
				{
					CheckWiggle(G, 3);
				}

			}
			
			if(Input.GetMouseButton(0))
			{
				if(G.name == "BrightnessSlider")
				{
					SliderFunction();
				}
			}
		}
		
		// Actions fire on release, checked against whatever is under the pointer at that moment.
		if(Input.GetMouseButtonUp(0))
		{
			ResetWiggles();
			TapRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(TapRay, out TapHit, 10))
			{
				var G = TapHit.collider.gameObject;
				if (MenuActive)
				{	
					if(G.name == "Start")
					{
						StartCoroutine(StartGame());
					}
					else if (G.name == "Options")
					{
						StartCoroutine(GoToOptions(true));	
					}
					else if (G.name == "Tutorial")
					{
						StartCoroutine(ActivateTutorial(false));
					}
					else if (G.name == "Quit")
					{
						QuitGame();
					}
				}
				else if (G.name == "Back")
				{
					SaveSettings();
					StartCoroutine(GoToOptions(false));	
				}
				
				else if (G.name == "QualityUp")
				{
					NextQuality();
				}
				else if (G.name == "QualityDown")
				{
					PreviousQuality();
				}
				else if (G.name == "AO")
				{
					
					if(AO_On == 1)
					{
						AO_On = 0;
						AO_Cross.SetActive(false);	
					}
					else
					{
						AO_On = 1;
						AO_Cross.SetActive(true);
					}
					
					// The Changed flag is stored at once so Start stops overriding the choice,
					// while the value itself is stored by SaveSettings.
					PlayerPrefs.SetInt("ChangedAO", 1);
				}
				else if (G.name == "MotionBlur")
				{
					
					if(MB_On == 1)
					{
						MB_On = 0;
						MB_Cross.SetActive(false);	
					}
					else
					{
						MB_On = 1;
						MB_Cross.SetActive(true);
					}
					
					PlayerPrefs.SetInt("ChangedMotionBlur", 1);
				}
				else if (G.name == "Effects")
				{
					
					if(EFF_On == 1)
					{
						EFF_On = 0;
						EFF_Cross.SetActive(false);	
					}
					else
					{
						EFF_On = 1;
						EFF_Cross.SetActive(true);
					}
					
					PlayerPrefs.SetInt("ChangedEffects", 1);
				}
			}
		}
	}
	
	/// <summary>
	/// Swings from AngleMin to AngleMax in about 1/RotationSpeed seconds with smoothing, pauses 2
	/// s, swings back, pauses again and repeats.
	/// </summary>
	public IEnumerator CameraPingPong()
	{
		while(true)
		{
			CurrentAngle = 0;
			
			while(CurrentAngle < 1)
			{
				transform.rotation = Quaternion.Lerp(AngleMinQ, AngleMaxQ, Util.Smooth(CurrentAngle));
				CurrentAngle = Util.AtMost(CurrentAngle + Time.deltaTime * RotationSpeed, 1);
				yield return null;
			}
			
			yield return new WaitForSeconds(2);
			
			CurrentAngle = 0;
			
			while(CurrentAngle < 1)
			{
				transform.rotation = Quaternion.Lerp(AngleMinQ, AngleMaxQ, Util.Smooth(1 - CurrentAngle));
				CurrentAngle = Util.AtMost(CurrentAngle + Time.deltaTime * RotationSpeed, 1);
				yield return null;
			}
			
			yield return new WaitForSeconds(2);
		}
	}
	
	/// <summary>
	/// When StartGameAfter is set, waits for the tutorial to be closed and then loads the game
	/// scene.
	/// </summary>
	public IEnumerator ActivateTutorial(bool StartGameAfter)
	{
		TutorialOn = true;
		CurrentPage = 0;
		
		if(qualityLevel != 2)
			QualitySettings.SetQualityLevel(qualityLevel, true);
		
		if(StartGameAfter)
		{
			while(TutorialOn)
				yield return null;
			
			Application.LoadLevel("MainSceneLoading");
		}
	}
	
	public void DeactivateTutorial()
	{
		TutorialOn = false;
	}
	
	public virtual void OnGUI()
	{
		if(TutorialOn)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Pages[CurrentPage]);
			
			// With three pages, pages 0 and 1 show close on the left and next on the right; page 2
			// shows close on the right, which also records TutorialSeen.
			if(CurrentPage == Pages.Length - 1)
			{
				if(GUI.Button(NGUI.ResAspect(new Rect(1024, 520, 256, 128),1), TutorialButtons[0], NGUI.StaticStyles[0]))
				{
					PlayerPrefs.SetInt("TutorialSeen", 1);
					DeactivateTutorial();
				}
			}
			
			else
			{
				if(GUI.Button(NGUI.ResAspect(new Rect(16, 520, 256, 128),1), TutorialButtons[0], NGUI.StaticStyles[0]))
				{
					DeactivateTutorial();
				}
			}
			
			if(CurrentPage < Pages.Length - 1)
			{
				if(GUI.Button(NGUI.ResAspect(new Rect(1024, 520, 256, 128),1), TutorialButtons[1], NGUI.StaticStyles[0]))
				{
					CurrentPage ++;
				}
			}
		}
		else
		{
			if(GUI.Button(NGUI.ResAspect(new Rect(32,520, 256, 128),1), GooglePlay, NGUI.StaticStyles[0]))
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.horrorgame");
		}
	}
	
	/// <summary>
	/// The half-second wait comes before the tutorial check, and the tutorial is shown first until
	/// it has been finished once.
	/// </summary>
	public IEnumerator StartGame()
	{
		PlayerPrefs.SetInt("PlayIntro", 1);
		yield return new WaitForSeconds(0.5F);
		if(PlayerPrefs.GetInt("TutorialSeen") != 1)
			StartCoroutine(ActivateTutorial(true));
		else
			Application.LoadLevel("MainSceneLoading");
	}
		
	public void QuitGame()
	{
		Application.Quit();	
	}
	
	public void SliderFunction()
	{
		// Mouse movement is scaled by screen width: on a 1000-pixel-wide screen a 50-pixel drag
		// moves the slider 5 units, clamped to the range.
		Slider.localPosition = new Vector3(Mathf.Clamp(Slider.localPosition.x + DeltaMouse.x/Screen.width*100, SliderMinMaxX.x , SliderMinMaxX.y),
			Slider.localPosition.y,
			Slider.localPosition.z);
			
		// Normalizes back to 0 to 1: with a range of 0 to 10, x 5 gives 0.5.
		SliderValue = (Slider.localPosition.x - SliderMinMaxX.x)/(SliderMinMaxX.y - SliderMinMaxX.x);
		RenderSettings.ambientLight = AmbientDefault + AmbientBoost*SliderValue;
	}
	
	public void SaveSettings()
	{
		PlayerPrefs.SetFloat("Brightness", SliderValue);
		PlayerPrefs.SetInt("AO", AO_On);
		PlayerPrefs.SetInt("MotionBlur", MB_On);
		PlayerPrefs.SetInt("Effects", EFF_On);
		// A changed quality is applied and the menu scene reloaded, so the new level takes effect.
		if(PlayerPrefs.GetInt("Quality") != qualityLevel)
		{
			PlayerPrefs.SetInt("Quality", qualityLevel);
			QualitySettings.SetQualityLevel(qualityLevel, true);
			Application.LoadLevel("Start Menu");
		}
	
	}
	
	public void NextQuality()
	{
		
		// Wraps around the list: with six names, level 5 goes to 0, and below PreviousQuality
		// takes 0 to (6 + 0 - 1) % 6 = 5.
		qualityLevel = (qualityLevel + 1) % QualityNames.Length;
		QualityText.text = "<color=red>O</color> Quality : " + QualityNames[qualityLevel] + " <color=red>O</color>";
		
		SuggestSettings();
	}
	
	public void PreviousQuality()
	{
		qualityLevel = (QualityNames.Length + qualityLevel - 1) % QualityNames.Length;
		QualityText.text = "<color=red>O</color> Quality : " + QualityNames[qualityLevel] + " <color=red>O</color>";
		
		SuggestSettings();
	}
	
	/// <summary>
	/// Resets the toggles to the quality defaults without setting the Changed flags.
	/// </summary>
	public virtual void SuggestSettings()
	{
		if(qualityLevel >= 2)
		{
			AO_On = 1;
			AO_Cross.SetActive(true);
			
			EFF_On = 1;
			EFF_Cross.SetActive(true);
		}
		else
		{
			AO_On = 0;
			AO_Cross.SetActive(false);
			
			EFF_On = 0;
			EFF_Cross.SetActive(false);
		}
		
		if(qualityLevel == 4)
		{
			MB_On = 1;
			MB_Cross.SetActive(true);
		}
		else
		{
			MB_On = 0;
			MB_Cross.SetActive(false);
		}
	}
	
	/// <summary>
	/// Blocks a second slide while one is running; t grows by twice the frame time, so a slide
	/// takes about half a second.
	/// </summary>
	bool Going;
	public IEnumerator GoToOptions(bool To)
	{
		if(Going)
			yield break;
		
		Going = true;
		
		float t = 0;
		
		if(To)
		{	
			while(t < 1)
			{
				StartButtons.position = Vector3.Lerp(Positions[0], Positions[1], Util.Smooth(t));
				OptionsButtons.position = Vector3.Lerp(Positions[3], Positions[2], Util.Smooth(t));
				t = Util.AtMost(t + Time.deltaTime * 2, 1);
				yield return null;		
			}	
			
			MenuActive = false;
		}
		
		else
		{	
			while(t < 1)
			{
				StartButtons.position = Vector3.Lerp(Positions[1], Positions[0], Util.Smooth(t));
				OptionsButtons.position = Vector3.Lerp(Positions[2], Positions[3], Util.Smooth(t));
				t = Util.AtMost(t + Time.deltaTime * 2, 1);
				yield return null;		
			}
			
			MenuActive = true;
		}
		
		Going = false;
	}
	
	/// <summary>
	/// Starts a Wiggle coroutine only if none is already running for this button.
	/// </summary>
	public void CheckWiggle(GameObject G, int ID)
	{	
		if(!WiggleStates[ID])
			WiggleStates[ID] = true;
			
		if(!WiggleingStates[ID])
			StartCoroutine(Wiggle(G, ID));
	}
	
	public void ResetWiggles()
	{
		for(int i=0;i<WiggleStates.Length;i ++)
			WiggleStates[i] = false;
	}
	
	/// <summary>
	/// Moves to Pos1 at double speed, swings between Pos1 and Pos2 while hovered, then returns from
	/// Pos1 to Pos0 at double speed; WiggleValue 0.2 gives offsets of plus and minus 0.1 along
	/// T.right.
	/// </summary>
	public IEnumerator Wiggle(GameObject C, int ID)
	{
		WiggleingStates[ID] = true;
		
		var T = C.transform;
		
		var Pos0 = T.localPosition;
		var Pos1 = T.localPosition + T.right*WiggleValue*0.5F;
		var Pos2 = T.localPosition - T.right*WiggleValue*0.5F;
		
		float t=0;
		
		while(t < 1)
		{
			T.localPosition = Vector3.Lerp(Pos0, Pos1, Util.Smooth(t));
			t = Util.AtMost(t + Time.deltaTime * WiggleSpeed * 2, 1);
			yield return null;
		}
			
		// Hover is checked only after each full swing and return, so a swing always finishes
		// before the button settles.
		while(WiggleStates[ID])
		{
			t = 0;
			
			while(t < 1)
			{
				T.localPosition = Vector3.Lerp(Pos1, Pos2, Util.Smooth(t));
				t = Util.AtMost(t + Time.deltaTime * WiggleSpeed, 1);
				yield return null;
			}	
			
			t = 0;
			
			while(t < 1)
			{
				T.localPosition = Vector3.Lerp(Pos2, Pos1, Util.Smooth(t));
				t = Util.AtMost(t + Time.deltaTime * WiggleSpeed, 1);
				yield return null;
			}		
		}
	
		t = 0;
		
		while(t < 1)
		{
			T.localPosition = Vector3.Lerp(Pos1, Pos0, Util.Smooth(t));
			t = Util.AtMost(t + Time.deltaTime * WiggleSpeed*2, 1);
			yield return null;
		}
		
		// Clearing the flag lets the next hover start a new wiggle.
		WiggleingStates[ID] = false;
	}
}
