/*
 * Loss screen that shows the saved pumpkin count and best score, and raycasts taps onto named
 * buttons to retry or return to the start menu.
 */
using UnityEngine;

public class LostMenu : MonoBehaviour
{
	public TextMesh BestText;
	public TextMesh PumpkinsText;
	public Ray TapRay;
	public RaycastHit TapHit;

	public virtual void Start()
	{
		PumpkinsText.text = "Pumpkins : " + PlayerPrefs.GetInt("Pumpkins");
		BestText.text = "Best : " + PlayerPrefs.GetInt("BestPumpkins");
	}

	public virtual void Update()
	{
		// The ray changes only while the button is held, so the last pressed ray is cast again
		// every frame.
		if(Input.GetMouseButton(0))
			TapRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		if (Physics.Raycast(TapRay, out TapHit, 10))
		{
			var G = TapHit.collider.gameObject;
			
			if(G.name == "Try Again")
			{
				PlayerPrefs.SetInt("PlayIntro",0);
				Application.LoadLevel("MainSceneLoading");
			}
			else if (G.name == "Back")
				Application.LoadLevel("Start Menu");				
		}
	}
}
