/*
 * Shows the end-of-campaign screen: a full-screen background, a congratulation message, a Main
 * Menu button and four image buttons that each open an external store page. Awake sizes every
 * rectangle as a fraction of the screen and starts the Facebook SDK if needed. OnGUI redraws and
 * handles the buttons each frame, logging an app event before each action.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Facebook;


public class FinalScene : MonoBehaviour {

	public Texture texBg;
	public Texture game1;
	public Texture game2;
	public Texture game3;
	public Texture game4;

	public GUISkin skin;

	Rect rectFullScreen;
	Rect rectMenu;
	Rect rectMsg;
	
	Rect rectCommandoFury;
	Rect rectDinoHunter;
	Rect rectCommandoMission;
	Rect rectDeerHunter;
	
	void Awake()
	{
		rectFullScreen = new Rect( 0, 0, Screen.width, Screen.height);
		rectMenu = new Rect(
			Screen.width * 0.01f, 
			Screen.height * 0.01f, 
			Screen.width * 0.16f, 
			Screen.height * 0.09f);
		rectMsg = new Rect(
		Screen.width * 0.02f, 
		Screen.height * 0.3f, 
		Screen.width * 0.01f, 
		Screen.height * 0.01f);
		
		// The four game buttons form a 2x2 grid, with columns at 47% and 72% of the width and rows
		// at 21% and 53% of the height. Each button is 20% of the width by 20% of the height.
		rectCommandoFury = new Rect(
			Screen.width * 0.47f,
			Screen.height * 0.21f,
			Screen.width * 0.2f,
			Screen.height * 0.2f);
		
		rectDinoHunter = new Rect(
			Screen.width * 0.72f,
			Screen.height * 0.21f,
			Screen.width * 0.2f,
			Screen.height * 0.2f);
		
		rectCommandoMission = new Rect(
			Screen.width * 0.47f,
			Screen.height * 0.53f,
			Screen.width * 0.2f,
			Screen.height * 0.2f);
		
		rectDeerHunter = new Rect(
			Screen.width * 0.72f,
			Screen.height * 0.53f,
			Screen.width * 0.2f,
			Screen.height * 0.2f);	

		
		// ActivateApp runs from the Init callback, so it waits until the SDK is ready. When FB is
		// already initialized, neither call runs here.
		if (!FB.IsInitialized) {
			FB.Init( () => {
				FB.ActivateApp();
			});
		}
		
		// This is logged on each Awake right after Init is requested, and the description names
		// this screen.
		FB.AppEvents.LogEvent("fb_mobile_activate_app", null, new System.Collections.Generic.Dictionary<string, object> { 
				{ "fb_description", "FinalScene" }
			});
	}


	void OnGUI(){

		GUI.DrawTexture(rectFullScreen, texBg);		
		GUI.Label(rectMsg, "Well done commando\nYou have done it.\nYou can choose more missions.", skin.customStyles[1]);

		// The activity indicator is started before LoadLevel so the spinner shows while the Menu
		// scene loads.
		if(GUI.Button(rectMenu, "Main Menu")) 
		{ 
			StartCoroutine(Load());
			
			FB.AppEvents.LogEvent("fb_mobile_activate_app", null, new System.Collections.Generic.Dictionary<string, object> { 
				{ "fb_description", "MenuFinalScene" }
			});
			
			Application.LoadLevel("Menu");
		}
		
		if(GUI.Button(rectCommandoFury, game1)) 
		{ 
			FB.AppEvents.LogEvent("fb_mobile_activate_app", null, new System.Collections.Generic.Dictionary<string, object> { 
				{ "fb_description", "FuryFinalScene" }
			});
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game1");
		}
		
		if(GUI.Button(rectDinoHunter, game2)) 
		{ 
			FB.AppEvents.LogEvent("fb_mobile_activate_app", null, new System.Collections.Generic.Dictionary<string, object> { 
				{ "fb_description", "DinoFinalScene" }
			});
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game2");
		}
		
		if(GUI.Button(rectCommandoMission, game3)) 
		{ 
			FB.AppEvents.LogEvent("fb_mobile_activate_app", null, new System.Collections.Generic.Dictionary<string, object> { 
				{ "fb_description", "CommandoArmsFinalScene" }
			});
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game3");
		}
		
		if(GUI.Button(rectDeerHunter, game4)) 
		{ 
			FB.AppEvents.LogEvent("fb_mobile_activate_app", null, new System.Collections.Generic.Dictionary<string, object> { 
				{ "fb_description", "DeerFinalScene" }
			});
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game4");
		}
	}
	
	/// <summary>
	/// Shows the large activity spinner and yields once; it never stops the indicator itself.
	/// </summary>
	IEnumerator Load()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds(0.0f);
	}
}
