/*
 * Shows a mission briefing before play: Start reads the stored level, logs an app event and sets
 * the mission text and player health reduction ratio, while OnGUI draws a background and a window
 * holding the briefing and a Start button that flags the game started and removes this component.
 */
using UnityEngine;
using System.Collections.Generic;

// Level of game play scenario control
public class LevelStart : MonoBehaviour {

	public GUISkin mySkin;
	public Texture bgImage;
	public AudioClip audioMission1;
	private string missionHeading, missionTitle, missionDetail;
	private Rect windowRect0;
	private Rect rectStartRegion, rectFullScreen, rectBeginGroup;
	
	private Vector2 scrollPosition1;
	
	// Use this for initialization
	void Awake () {
		// Centers a 350-wide window; on an 800-pixel screen x is 400 - 175 = 225, and it spans
		// from y 20 to 10 pixels above the bottom.
		windowRect0 = new Rect(Screen.width/2 - 175, 20, 350, Screen.height-30);
		// Used inside the window function, so its position is relative to the window.
		rectStartRegion = new Rect(56f, Screen.height * 0.68f, 250, 70);
		rectFullScreen = new Rect(0,0,Screen.width,Screen.height);
		rectBeginGroup = new Rect(0,0,100,100);
	}
		 	
	void Start () {
		const string paramFBDescription = "fb_description";
		//FB LogEvent
		int selectedLevel = SecurePlayerPrefs.GetInt("selectedLevel","1",Global.PASSWORD);
		const string EVENT_NAME = "fb_mobile_activate_app";
		float? valueToSum = null;
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add(paramFBDescription, "startLevel " + selectedLevel);
		FB.AppEvents.LogEvent(EVENT_NAME, valueToSum, param);

		missionHeading = "MISSION: " + selectedLevel;
		// Levels outside 1 to 3 leave the title and detail null and keep the previous
		// Global.playerHealthReduceRatio.
		switch (selectedLevel) {
			case 1:
				missionTitle = "RELEASE HOSTAGES";
				missionDetail = "Intelligence report pointing to this terrorist’s base for missing civilians. You need to do quick action for release hostages. Enemy troops are loaded by automatic weapons, be careful while moving.";
                // Only mission 1 has briefing audio, played only when a clip is assigned.
                if (audioMission1) {
                    GetComponent<AudioSource>().clip = audioMission1;
                    GetComponent<AudioSource>().Play();
                }
                Global.playerHealthReduceRatio = 3.0f;
				break;
			case 2:
				missionTitle = "DESTROY CHEMICAL FACTORY";
				missionDetail = "Terrorists are producing biochemical weapons in this factory. You need to kill all enemies and destroy factory to save the world. Long range sniper are on the buildings and towers, be careful.";
				Global.playerHealthReduceRatio = 4.5f;
				break;
			case 3:
				missionTitle = "ATTACK ON BASE";
				missionDetail = "Terrorist using base to attack in the country. You must kill all terrorists to save the home land.";
				Global.playerHealthReduceRatio = 4.8f;
				break;
		}
		
	}

	
	// Subprogram to Control Window Actions
	private void LavelStartWindow (int windowID) {
		
		GUILayout.Space(8);
		GUILayout.BeginVertical();
		GUILayout.Label(missionHeading);
		GUILayout.Label(missionTitle, "HeaderText");
		GUILayout.BeginHorizontal();
		scrollPosition1 = GUILayout.BeginScrollView(scrollPosition1, GUILayout.Height(Screen.height*0.4f));
		GUILayout.Label(missionDetail, "PlainText");
		GUILayout.EndScrollView();	
		GUILayout.EndHorizontal();
		
		//Start Region
		GUILayout.BeginArea(rectStartRegion);
		GUILayout.Label("Start Mission", "HeaderText");
		if(GUILayout.Button("Start")) {
			// The global flags start gameplay; destroying this component stops its OnGUI, so the
			// briefing disappears.
			Global.isGameStarted = true;
			Global.genObjs = true;
			GetComponent<AudioSource>().Stop();			
			Object.Destroy(this); 
		}
		GUILayout.EndArea();
		
		GUILayout.EndVertical(); 	

	}
	
	// Do manual GUI placement in OnGUI()
	void OnGUI () {

		GUI.skin = mySkin;
		GUI.DrawTexture(rectFullScreen, bgImage);
		// GUI.Window returns the possibly dragged rect, so storing it keeps the window's position
		// between frames.
		windowRect0 = GUI.Window(0, windowRect0, LavelStartWindow, string.Empty);
		
		GUI.BeginGroup (rectBeginGroup);
		GUI.EndGroup ();

	}
}
