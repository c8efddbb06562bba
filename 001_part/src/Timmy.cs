/*
 * Runs the player character: an intro cutscene or its skip, timed eyelid blinks, pumpkin
 * collecting by holding the mouse button near a pumpkin, trigger zones that switch between church
 * and outdoor audio and dust storm, and church doors that swing by distance. Most long actions are
 * coroutines started by name so they can be stopped by name, and they share plain fields: Open and
 * Angles between the door coroutines, Collecting between Update, FixedUpdate and the collect
 * coroutine, and Exited between the triggers and CloseDoors. The static Stage is set to 1 when the
 * intro ends and to 3 on the first graveyard exit, which fires only at Stage 2.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Timmy : MonoBehaviour{
	/// <summary>
	/// True after the ChurchExited trigger and false after ChurchEntered; CloseDoors reads it to
	/// decide which side to hide.
	/// </summary>
	[System.NonSerialized]public bool Exited = false;	
	/// <summary>
	/// Set on the first frame of OpenDoors or CloseDoors, so FixedUpdate starts each of them once
	/// per change of side rather than every physics step.
	/// </summary>
	[System.NonSerialized]public bool Open = false; 

	public Transform Door1;
	public Transform Door2;
	public float OpenedAngle;
	public float ClosedAngle;
	public Transform DustStorm;	
	public GameObject JoySticks;	
	public Camera Cam;
	public MonoBehaviour[] LookScripts;
	public MouseLook[] LookScriptsPC;
	public MonoBehaviour[] PCControls;
	public MonoBehaviour[] MobileControls;
	public MouseLook LS;
	[System.NonSerialized]public Vignetting Vignette;
	public Transform DoctorTR;
	public Doctor DoctorScript;
	public Transform[] Eyelids;
	/// <summary>
	/// Eyelids[0] moves between EyelidsPos[0] (rest) and [1] (closed); Eyelids[1] moves between [2]
	/// (rest) and [3] (closed).
	/// </summary>
	public float[] EyelidsPos;
	/// <summary>
	/// A full blink: Blink spends half closing and half opening, while the intro's opening uses a
	/// quarter, e.g. 0.125 s for the default 0.5.
	/// </summary>
	public float BlinkTime = 0.5f;
	[System.NonSerialized] public static int Stage;
	public CandleLight CandleScript;
	public GameObject Candle;
	public Ray TapRay;
	public RaycastHit TapHit;
	public GameObject terrain;	
	public GameObject[] Church;		
	/// <summary>
	/// Start waits while this is true; ScriptedStart and SkipScriptedStart both clear it before
	/// their first yield.
	/// </summary>
	bool GeneratingWorldBullshit;
	/// <summary>
	/// True only while the intro runs, so a click in Update can skip it.
	/// </summary>
	public bool ScriptedStarting = false;
	Vector3 SpawnPosition;
	Quaternion SpawnRotation;
	bool Collecting = false;
	bool CollectBar_Show;	
	float CollectBar_Progress;
	public Texture2D[] CollectBars;	
	bool PumpkinsCount_Show;
	Vector3 CollectPosition;
	/// <summary>
	/// Current door opening in degrees, shared by OpenDoors and CloseDoors so a reversal mid-swing
	/// continues from the partial angle.
	/// </summary>
	[System.NonSerialized] public float Angles;
	public Texture2D Black;
	[System.NonSerialized] public bool Blinking;

	public virtual System.Collections.IEnumerator Start(){		
		Vignette = Cam.GetComponent<Vignetting>();

		StartCoroutine(BlinkRepeat());
		
		// The spawn point is read first: a skip moves Timmy there as soon as it starts.
		GameObject O = GameObject.Find("Level Center");
		if(O)
		{
			SpawnPosition = O.transform.position;
			SpawnRotation = O.transform.rotation;
		}			

		// Set before either intro coroutine starts, because each clears it at once; if
		// SkipCutscene is neither 0 nor 1, neither runs and Start keeps waiting.
		GeneratingWorldBullshit = true;
		StartCoroutine(GrabCandleStartup());
        // Started by name so SkipScriptedStart can stop it with StopCoroutine("ScriptedStart").
        if (Game.SkipCutscene == 0)
            StartCoroutine("ScriptedStart");
        else if (Game.SkipCutscene == 1)
            StartCoroutine(SkipScriptedStart());

		Install.GenerateWorldBullshit();
		while(GeneratingWorldBullshit)
			yield return null;
	}

	public virtual System.Collections.IEnumerator BlinkRepeat(){
		
		// First blink after 10 s, then one every 20 s of scaled time until Game.Lost.
		yield return new WaitForSeconds(10);
		
		
		while(!Game.Lost){
			float t = 0;
			Blink_Helper();
			while(t < 20){
				t += Time.deltaTime;				
				yield return null;
			}
		}
	}	

	public virtual System.Collections.IEnumerator GrabCandleStartup(){

		yield return new WaitForSeconds(2);

		NGUI.GUIFunctions[1] = 
		    new NGUITextScroll(1,NGUI.CenterRes(new Rect(0,200,100,100)),0.75f,3,0,0.75f,NGUI.StaticColors[3]," <b> \"It is so dark... I need my candle...\" </b> ",0,10f);						    		    
		
		yield return StartCoroutine(NGUI.GUIListen(1));

		yield return new WaitForSeconds(2);		

		// The hint is shown only if the candle was not picked up during the first line and the 2 s
		// wait.
		if(!CandleLight.HaveCandle){
			NGUI.GUIFunctions[1] = 
			    new NGUIText(1,NGUI.CenterRes(new Rect(0,-250,100,100)),0.75f,4,0,1f,NGUI.StaticColors[4],"<b> Grab the candle from your little shelf </b>");						    		    
			
			yield return StartCoroutine(NGUI.GUIListen(1));
		}
	}

	/// <summary>
	/// Freezes look, joysticks and movement, closes the eyelids, shows three titles, then plays the
	/// animation, opens the eyes, waits 6.5 s and gives control back before setting Stage 1.
	/// </summary>
	public virtual System.Collections.IEnumerator ScriptedStart(){			
		ScriptedStarting = true;

		Sounds.Static.IntroSound.Play();

		for(int i = 0;i < LookScripts.Length;i++)
            LookScripts[i].enabled = false;
		if(!Game.PC)
			JoySticks.SetActive(false);

        GetComponent<CharacterController>().enabled = false;	

		
		var Vec = Eyelids[0].localPosition;
		Vec.y = EyelidsPos[1];
		Eyelids[0].localPosition = Vec;
		Vec = Eyelids[1].localPosition;
		Vec.y = EyelidsPos[3];
		Eyelids[1].localPosition = Vec;

		/*CUTSCENE*/{				
				
			GeneratingWorldBullshit = false;
		
		
			yield return new WaitForSeconds(0.1f);		
	        		
			
			NGUI.GUIFunctions[0] = 
				new NGUITextScroll(0,NGUI.CenterRes(new Rect(0,-32,100,100)),1f,3f,0,1.25f,NGUI.StaticColors[0],"The Great Plague of London",0,10f);						    		    
				
	        yield return StartCoroutine(NGUI.GUIListen(0));

			NGUI.GUIFunctions[0] = 
				new NGUITextScroll(0,NGUI.CenterRes(new Rect(0,-32,100,100)),1f,1.5f,0,1.35f,NGUI.StaticColors[1],"31 October",0,20f);						    		    
				
	        yield return StartCoroutine(NGUI.GUIListen(0));
	
			NGUI.GUIFunctions[0] = 
			new NGUITextScroll(0,NGUI.CenterRes(new Rect(0,-32,100,100)),0.5f,1f,0,1.5f,NGUI.StaticColors[2],"1666",0,30f);						    		    
				
	        // The third title is not awaited; it is cleared after 1.25 s.
	        yield return new WaitForSeconds(1.25f);
			
			NGUI.GUIFunctions[0] = null;
		
			GetComponent<Animator>().enabled = true;			

			Sounds.Static.CuttingFlesh.Play();

			float t = 0;
			float HalfBlink = BlinkTime * 0.25f;
			float Interp;
			
			
			while( t < HalfBlink){
				
				Interp = t / HalfBlink;
				
				Vec = Eyelids[0].localPosition;
				Vec.y = Mathf.Lerp(EyelidsPos[1],EyelidsPos[0],Smooth(Interp));
				Eyelids[0].localPosition = Vec;
								
				Vec = Eyelids[1].localPosition;
				Vec.y = Mathf.Lerp(EyelidsPos[3],EyelidsPos[2],Smooth(Interp));
				Eyelids[1].localPosition = Vec;
				
				// The loop exits once t reaches HalfBlink, so its last Interp is below 1; the snap
				// after the loop sets the exact open positions.
				t = Util.AtMost(t + Time.deltaTime,HalfBlink);
	
				yield return null;
			}	

			Vec = Eyelids[0].localPosition;
			Vec.y = EyelidsPos[0];
			Eyelids[0].localPosition = Vec;			
			
			Vec = Eyelids[1].localPosition;
			Vec.y = EyelidsPos[2];
			Eyelids[1].localPosition = Vec;

			Sounds.Static.Heartbeats.Play();

			yield return new WaitForSeconds(6.5f);

			GetComponent<Animator>().enabled = false;
		

			for(int i = 0;i < LookScripts.Length;i++)
				LookScripts[i].enabled = true;
			if(!Game.PC)
				JoySticks.SetActive(true);
	
			GetComponent<CharacterController>().enabled = true;	

			Stage = 1;
			ScriptedStarting = false;
		}
	}


	/// <summary>
	/// Replaces the intro with only the eye opening: it moves to the spawn point, stops a running
	/// ScriptedStart, flushes NGUI and restores control at once. ScriptedStarting is cleared before
	/// the first yield, so the click that calls this from Update starts only one skip.
	/// </summary>
	public virtual System.Collections.IEnumerator SkipScriptedStart(){			
		transform.position = SpawnPosition;
		transform.rotation = SpawnRotation;

		StopCoroutine("ScriptedStart");

		ScriptedStarting = false;
		Sounds.Static.IntroSound.Stop();

		GeneratingWorldBullshit = false;

		NGUI.Flush();

		GetComponent<Animator>().enabled = false;			

				Sounds.Static.CuttingFlesh.Play();

				float t = 0;
				float HalfBlink = BlinkTime * 0.25f;
				float Interp;
				Vector3 Vec;
				
				
				while( t < HalfBlink){
					
					Interp = t / HalfBlink;
					
					Vec = Eyelids[0].localPosition;
					Vec.y = Mathf.Lerp(EyelidsPos[1],EyelidsPos[0],Smooth(Interp));
					Eyelids[0].localPosition = Vec;
					
					Vec = Eyelids[1].localPosition;
					Vec.y = Mathf.Lerp(EyelidsPos[3],EyelidsPos[2],Smooth(Interp));
					Eyelids[1].localPosition = Vec;
					
					t = Util.AtMost(t + Time.deltaTime,HalfBlink);

					yield return null;
				}	
	
				Vec = Eyelids[0].localPosition;
				Vec.y = EyelidsPos[0];
				Eyelids[0].localPosition = Vec;			
				
				Vec = Eyelids[1].localPosition;
				Vec.y = EyelidsPos[2];
				Eyelids[1].localPosition = Vec;

				Sounds.Static.Heartbeats.Play();

			for(int i = 0;i < LookScripts.Length;i++)
					LookScripts[i].enabled = true;
				if(!Game.PC)
					JoySticks.SetActive(true);

			GetComponent<CharacterController>().enabled = true;	
					
				Stage = 1;
	}
	

	/// <summary>
	/// Started when leaving the church at Stage 2; setting Stage 3 first keeps later exits from
	/// starting it again. The "Run" component is looked up by its type name as a string.
	/// </summary>
	public virtual System.Collections.IEnumerator GraveyardFirstEnter(){
        yield return new WaitForSeconds(2);		
		
		Stage = 3;
		((MonoBehaviour)gameObject.GetComponent("Run")).enabled = true;

		NGUI.GUIFunctions[3] = 
			new NGUITextScroll(3,NGUI.CenterRes(new Rect(0,200,100,100)),1f,2.5f,0,0.75f,NGUI.StaticColors[3]," <b> \"I have to get out of here...\" </b> ",0,10f);						    		    
			
        yield return StartCoroutine(NGUI.GUIListen(3));		



		yield return new WaitForSeconds(4);
		
		
		NGUI.GUIFunctions[3] = 
			new NGUIText(3,NGUI.CenterRes(new Rect(0,-300,100,100)),2f,5f,0,1.25f,NGUI.StaticColors[4]," <b> Find the graveyard gate </b> ");						    		    
			
        yield return StartCoroutine(NGUI.GUIListen(3));

	}
		
	public virtual void Update(){
		// A click also scans colliders within 3.5 units. CollectPumpkins sets Collecting before
		// its first yield, so only the first "Pumpkins" collider in the scan starts a collection.
		if(Input.GetMouseButtonDown(0)){

			if(ScriptedStarting)
				StartCoroutine(SkipScriptedStart());

			Collider[] Coll = Physics.OverlapSphere(transform.position,3.5f);

			for(int i = 0;i < Coll.Length;i++){
				if(!Collecting && Coll[i].gameObject.tag == "Pumpkins"){
					StartCoroutine("CollectPumpkins",Coll[i].gameObject);
				}
			}
		}else if(Collecting && Input.GetMouseButtonUp(0))
			IntrerruptCollectPumpkins();
	}

	/// <summary>
	/// Needs the button held for 3 s; the object's name must be integer text, as int.Parse throws
	/// otherwise, e.g. a pile named "5" adds 5 to the count.
	/// </summary>
	public virtual System.Collections.IEnumerator CollectPumpkins(GameObject Pumpkins){

		if(Collecting)
			yield break;

		Sounds.Static.CollectPumpkinsSound.Play();

		Collecting = true;
		CollectPosition = transform.position;
		CollectBar_Show = true;

		float t;
		for(t = 0;t < 3;){	
			// Read by OnGUI; e.g. at t = 1.5 the bar is half full.
			CollectBar_Progress = t / 3;
			t += Time.deltaTime;
			yield return null;
		}
		CollectBar_Show = false;

		Game.CollectedPumpkinsCnt += int.Parse(Pumpkins.name);
		Pumpkins.SetActive(false);
		

        if (CandleLight.HaveCandle)
            StartCoroutine(CandleScript.Pumpkin());

		// Cleared before the count message, so a new collection can start while it shows.
		Collecting = false;

		PumpkinsCount_Show = true;
		Sounds.Static.CollectPumpkinsSound.Stop();
		Sounds.Static.ItemPickup.Play();
		NGUI.GUIFunctions[3] = 
			new NGUITextScroll(3,NGUI.CenterRes(new Rect(0,-100,100,100)),0.75f,1.5f,0,1.25f,NGUI.StaticColors[5],"Collected Pumpkins : "+Game.CollectedPumpkinsCnt,0,-20);						    		    
			
        yield return StartCoroutine(NGUI.GUIListen(3));		

		PumpkinsCount_Show = false;
	}


	/// <summary>
	/// Cancels without reward: the pumpkin stays active and the count is unchanged.
	/// </summary>
	public virtual void IntrerruptCollectPumpkins(){
		Sounds.Static.CollectPumpkinsSound.Stop();

		PumpkinsCount_Show = false;
		CollectBar_Show = false;
		Collecting = false;
		StopCoroutine("CollectPumpkins");
	}


	/// <summary>
	/// Triggers are matched by collider name; the church triggers act only when Exited changes, so
	/// crossing the same trigger twice does nothing new.
	/// </summary>
	public virtual void OnTriggerEnter(Collider c){
		if(c.name == "Safety")		
			DoctorScript.TurnAround = true;
		else
		{
			if(c.name == "ChurchEntered"){
				if(Exited){
					DustStormOff();
					PlayerFootsteps.FootstepsType = BG.FootstepsTypes.Wood;			
					Sounds.Static.Wind.volume = 0.05f;						
				}
				Exited = false;
			}else if (c.name == "ChurchExited"){
				if(!Exited){
					DustStormOn();			
					PlayerFootsteps.FootstepsType = BG.FootstepsTypes.Gravel;

					Sounds.Static.Wind.volume = 0.2f;

					if(Stage == 2)
						StartCoroutine("GraveyardFirstEnter");
				}
				Exited = true;
			}

			// Swaps the shelf candle for the held one and sets the static flags that
			// GrabCandleStartup and CollectPumpkins read.
			if(c.name == "CandleTrigger"){
				Candle.SetActive(false);
				CandleScript.gameObject.SetActive(true);				
                CandleLight.CandleOn = true;
                CandleLight.HaveCandle = true;
			}else if(c.name == "Win")
				StartCoroutine(Game.ThisGame.Win(c.transform));
		}
	}


	public virtual void FixedUpdate(){
		float Dist = Vector3.Distance(Door1.position,transform.position);		
	
		// Doors open within 7 units of Door1 below height 2; stopping the opposite coroutine first
		// lets the swing reverse mid-way.
		if(Dist < 7 && transform.position.y < 2){
			if(!Open){				
				StopCoroutine("CloseDoors");
				StartCoroutine("OpenDoors"); 
			}	
		} else {
			if(Open){
				StopCoroutine("OpenDoors");				
				StartCoroutine("CloseDoors"); 
			}
		}

		// Walking more than 4 units from where collecting began cancels it.
		if(Collecting){
			Dist = Vector3.Distance(CollectPosition,transform.position);
			if(Dist > 4)
				IntrerruptCollectPumpkins();
		}
	}


	public virtual System.Collections.IEnumerator OpenDoors(){
		Open = true;			
		
		// Both sides are made visible before the swing so neither pops in through the open
		// doorway.
		if(!terrain.activeSelf)
			terrain.SetActive(true);
		
		if(!Church[0].activeSelf)		
			foreach(GameObject G in Church)
				G.SetActive(true);
		
		if(!Sounds.Static.OpenDoors.isPlaying)
			Sounds.Static.OpenDoors.Play();

		// Both doors turn in opposite directions at 25 degrees per second; e.g. from 0 to an
		// OpenedAngle of 90 takes about 3.6 s, and the last frame can pass the limit slightly.
		while(Angles < OpenedAngle){
			Door1.Rotate(-Vector3.up*Time.deltaTime*25);
			Door2.Rotate(Vector3.up*Time.deltaTime*25);
			
			Angles+= Time.deltaTime*25;
			yield return null;
		}
			
		if(!Sounds.Static.DoorSlam.isPlaying)
			Sounds.Static.DoorSlam.Play();

		yield return new WaitForSeconds(0.1f);		
		
		Sounds.Static.OpenDoors.Stop();
	}
	
	public virtual System.Collections.IEnumerator CloseDoors(){
		Open = false;

		if(!Sounds.Static.OpenDoors.isPlaying)
			Sounds.Static.OpenDoors.Play();
		
		float TravelledAngles;
		// TravelledAngles counts only this run, so the slam sounds only after more than 25
		// degrees, about one second of closing.
		for(TravelledAngles = 0;Angles > ClosedAngle;){
			Door1.Rotate(Vector3.up*Time.deltaTime*25);
			Door2.Rotate(-Vector3.up*Time.deltaTime*25);
			
			Angles-= Time.deltaTime*25;
			TravelledAngles += Time.deltaTime*25;
			yield return null;
		}
		
		if(TravelledAngles > 25)
			if(!Sounds.Static.DoorSlam.isPlaying)
				Sounds.Static.DoorSlam.Play();
		
		// Once closed, the side the player is not on is hidden: the terrain when inside, the
		// church objects when outside; Church[0] stands for the whole group.
		if(!Exited)
		{
			if(terrain.activeSelf)
				terrain.SetActive(false);
		}else if(Church[0].activeSelf)		
			foreach(GameObject G in Church)
				G.SetActive(false);

		
		yield return new WaitForSeconds(0.1f);		

		Sounds.Static.OpenDoors.Stop();
	}

	public virtual void OnGUI(){
		if(CollectBar_Show){
			GUI.DrawTexture(NGUI.CenterRes(new Rect(0,300,512,64)),CollectBars[0]);
			// The fill grows with progress: at 0.5 it is 245 wide with x offset -125, at 1 it is
			// 490 wide with offset 0.
			GUI.DrawTexture(NGUI.CenterRes(new Rect(-250*(1-CollectBar_Progress),300,490*CollectBar_Progress,50)),CollectBars[1]);
			GUI.DrawTexture(NGUI.CenterRes(new Rect(0,300,512,64)),CollectBars[2]);
		}
	}

	/// <summary>
	/// Stops a running Blink and snaps both lids to their rest positions.
	/// </summary>
	public virtual void Blink_Stop(){
		StopCoroutine("Blink");
		var Vec = Eyelids[0].localPosition;
		Vec.y = EyelidsPos[0];
		Eyelids[0].localPosition = Vec;

		Vec = Eyelids[1].localPosition;
		Vec.y = EyelidsPos[2];
		Eyelids[1].localPosition = Vec;
	}

	public virtual void Blink_Helper(){
		// Restarting keeps only one Blink running, so a new blink starts from open instead of
		// mixing with an old one.
		StopCoroutine("Blink");
		StartCoroutine("Blink");
	}

	/// <summary>
	/// Closes over BlinkTime/2 and reopens over BlinkTime/2, eased by Smooth, ending at the exact
	/// rest positions.
	/// </summary>
	public virtual System.Collections.IEnumerator Blink(){
		Blinking = true;

		float t = 0;
		float HalfBlink = BlinkTime*0.5f;
		float Interp;
		
		
		var Vec = Eyelids[0].localPosition;
		Vec.y = EyelidsPos[0];
		Eyelids[0].localPosition = Vec;

		Vec = Eyelids[1].localPosition;
		Vec.y = EyelidsPos[2];
		Eyelids[1].localPosition = Vec;
		
		while( t < HalfBlink){

			Interp = Util.AtMost(t/HalfBlink,1);

			Vec = Eyelids[0].localPosition;
			Vec.y = Mathf.Lerp(EyelidsPos[0],EyelidsPos[1],Smooth(Interp));
			Eyelids[0].localPosition = Vec;

			Vec = Eyelids[1].localPosition;
			Vec.y = Mathf.Lerp(EyelidsPos[2],EyelidsPos[3],Smooth(Interp));
			Eyelids[1].localPosition = Vec;
			
			t += Time.deltaTime;
			yield return null;
		}
		t = 0;
		while( t < HalfBlink){


			Interp = Util.AtMost(t/HalfBlink,1);
			
			Vec = Eyelids[0].localPosition;
			Vec.y = Mathf.Lerp(EyelidsPos[1],EyelidsPos[0],Smooth(Interp));
			Eyelids[0].localPosition = Vec;
			
			Vec = Eyelids[1].localPosition;
			Vec.y = Mathf.Lerp(EyelidsPos[3],EyelidsPos[2],Smooth(Interp));
			Eyelids[1].localPosition = Vec;
			
			t += Time.deltaTime;
			yield return null;
		}
		
		Vec = Eyelids[0].localPosition;
		Vec.y = EyelidsPos[0];
		Eyelids[0].localPosition = Vec;
		
		Vec = Eyelids[1].localPosition;
		Vec.y = EyelidsPos[2];
		Eyelids[1].localPosition = Vec;




		Blinking = false;
	}


	/// <summary>
	/// Over 1 s, slerps body and camera toward the Doctor, then keeps only yaw on the body and only
	/// pitch on the camera, while the vignette rises to intensity 7 and chromatic aberration 30.
	/// </summary>
	public virtual System.Collections.IEnumerator CinematicLookAtDoctor(){

        for (int i = 0; i < LookScripts.Length; i++)
            LookScripts[i].enabled = false;
		if(!Game.PC)
			JoySticks.SetActive(false);

        
		
		float t;
		float Interp;		

		Quaternion PInitialRotation = transform.rotation;
		Quaternion CInitialRotation = Cam.transform.rotation;
		
		for(t = 0;t < 1;){			
			Interp = t;			
			
			transform.rotation = Quaternion.Slerp(PInitialRotation,Quaternion.LookRotation(DoctorTR.position-transform.position),Interp);
			Cam.transform.rotation = Quaternion.Slerp(CInitialRotation,Quaternion.LookRotation(DoctorTR.position-Cam.transform.position),Interp);
			Cam.transform.localRotation = Quaternion.Euler(Cam.transform.localEulerAngles.x,0,0);   
			transform.rotation = Quaternion.Euler(0,transform.eulerAngles.y,0);
			
			// Vignette comes from the camera in Start; without that component only the turn plays.
			if(Vignette){
				Vignette.intensity = Mathf.Lerp(0,7,Interp);
				Vignette.chromaticAberration = Mathf.Lerp(0,30,Interp);
			}
			
			t += Time.deltaTime;
			yield return null;
		}		
		
		yield return new WaitForSeconds(0.2f);

		// On PC, MouseLook's rotationY is set from the camera pitch the turn left; on other
		// platforms the joysticks come back.
		if(Game.PC)
			LS.rotationY = -Cam.transform.localEulerAngles.x;
		else
			JoySticks.SetActive(true);
	
        for (int i = 0; i < LookScripts.Length; i++)
            LookScripts[i].enabled = true;

		yield return null;
	}
	
	
	public virtual void DustStormOn(){
		// FollowXZ is enabled and the storm placed on the player so it surrounds them outdoors.
		DustStorm.gameObject.GetComponent<FollowXZ>().enabled = true;
		DustStorm.position = transform.position;
	}
	
	public virtual void DustStormOff(){
		// Disabling FollowXZ before moving the storm keeps it at this fixed point instead of
		// following the player.
		DustStorm.gameObject.GetComponent<FollowXZ>().enabled = false;

		DustStorm.position = new Vector3(-18.83f,0.193f,-2.67f);
	}

	

	//Functions//	
	public virtual float Smooth(float x) => 3*x*x-2*x*x*x;
}
