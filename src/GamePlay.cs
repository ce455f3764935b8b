/*
 * Runs the in-level flow around the shared Global state. Awake resets score and flags, reads the
 * saved level, best score, sound setting and weapons, and prepares ads. Update tracks the best
 * score, equips the saved gun on the first started frame, toggles pause and checks for defeat or
 * victory. OnGUI then draws one of four screens chosen from the Global flags: game over, success,
 * pause or the play HUD. Each end dialog does its one-time work on its first frame, guarded by
 * adIsShowing, and progress, gold, gun choice and ad counters are persisted through
 * SecurePlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

using Facebook;
using System.Collections;

public class GamePlay : MonoBehaviour {	
	
	#region variables
	
	/// <summary>
	/// These are captured when the component is constructed, so later screen size changes do not
	/// move the layout.
	/// </summary>
	private float SW = Screen.width;
	private float SH = Screen.height;
	
	public GUISkin guiSkin;
	
	private bool isSoundOn = true;
	private int selectedLevel = 1;
	
	public Texture gamePause;
	public Texture gameOver;
	public Texture gameSuccess;
	
	public GunHanddle gunHanddle;
	
	/// <summary>
	/// True once a dialog's one-time work has run. It is reset to false on every frame the play HUD
	/// is drawn, so the next pause or ending runs that work again.
	/// </summary>
	private bool adIsShowing = false;
	
	#region rects
	private Rect rectTopAmo;
	private Rect rectTopGun;

	private Rect rectPlayPauseBtn;
	private Rect rectHeadingText;
	private Rect rectBtn1;
	private Rect rectBtn2;
	private Rect rectBtn3;
	private Rect rectOverRestart;
	private Rect rectOverMainMenu;
	#endregion	
	
	List<WeaponWraper> purchasedWeapons = new List<WeaponWraper>();
	
	public AudioClip buttonClick;
	bool isFirstTimeUpdate = true;
	
	/// <summary>
	/// Y position of the next weapon button in the side list; it is reset every frame in
	/// DrawGamePlayGUI.
	/// </summary>
	float topWeapon = 68;
	public GoogleMobileAdsScript googleMobileAdsScript;
	public StartAppAds startAppAds;
	public EnergyBar energyBar;
	
	public BlurEffect blurEffect;
	
	
	#endregion
	
	#region regular methods
	/// <summary>
	/// Set whenever pause starts, so Update can undo the blur and the sleep change once after pause
	/// ends, whichever path cleared it.
	/// </summary>
	private bool itWasPaused = false;
	private int bestScore;
	/// <summary>
	/// Makes the success bookkeeping in gameEnded run only once per scene load.
	/// </summary>
	private bool successDone;

	private void Awake()
	{
		rectPlayPauseBtn = new Rect(
			SW * 0.01f, 
			SH * 0.02f, 
			SW * 0.04f, 
			SH * 0.07f);
		
		rectHeadingText = new Rect(
			SW * 0.38f, 
			SH * 0.25f, 
			SW * 0.3f, 
			SH * 0.1f);
		
		// Button widths use SH like their heights, so the buttons keep the same shape on any
		// aspect ratio.
		rectBtn1 = new Rect(
			SW * 0.32f, 
			SH * 0.5f, 
			SH * 0.18f, 
			SH * 0.14f);
		
		rectBtn2 = new Rect(
			SW * 0.47f, 
			SH * 0.5f, 
			SH * 0.18f, 
			SH * 0.14f);
		
		rectBtn3 = new Rect(
			SW * 0.62f, 
			SH * 0.5f, 
			SH * 0.18f, 
			SH * 0.14f);
		
		rectOverRestart = new Rect(
			SW * 0.38f, 
			SH * 0.5f, 
			SH * 0.18f, 
			SH * 0.14f);
		
		rectOverMainMenu = new Rect(
			SW * 0.57f, 
			SH * 0.5f, 
			SH * 0.18f, 
			SH * 0.14f);	

		// The gun image spans width/2-100 to width/2, and the ammo label starts 20 px to its
		// right. At width 1280 that gives 540 to 640 for the image and 660 for the label.
		rectTopAmo = new Rect(Screen.width/2-100+120, 7,350,200);
		rectTopGun = new Rect(Screen.width/2-100, 7,100,45);

		// Global is static and keeps its values across LoadLevel, so a restart must clear the
		// previous run's score, flags and health here.
		Global.score=0;
		Global.gold=0;
		Global.totalKill=0;
		Global.headShots = 0;
		
		Global.isGameStarted = false;
		Global.isPause = false;
		Global.isGameOver = false;
		Global.isSuccess = false;
		Global.genObjs = false;
		Global.playerHealth = 100;
			
		isFirstTimeUpdate=true;

		// Stored values are read with string defaults: level 1, best score 0 and sound on.
		selectedLevel = SecurePlayerPrefs.GetInt("selectedLevel", "1", Global.PASSWORD);
		bestScore = SecurePlayerPrefs.GetInt("bestScore", "0", Global.PASSWORD);
		isSoundOn = SecurePlayerPrefs.GetString("MusicOn", "True", Global.PASSWORD) == "True";
		
		if(isSoundOn)
		{
			AudioListener.pause = false;
		}
		else
		{
			AudioListener.pause = true;
		}
		
			

		// Ads are requested up front so that an interstitial may already be loaded when a dialog
		// appears.
		startAppAds.loadAd();

		LeadBoltAds.initialize();
		LeadBoltAds.loadModuleToCache();	
		
		googleMobileAdsScript.RequestInterstitial(); 
		
		googleMobileAdsScript.RequestBanner();       
		googleMobileAdsScript.bannerView.Show();
		
		//To get purchased weapons from preferences
		foreach(Weapon item in GetWeapon.WeaponsFromPreferences())
		{
			WeaponWraper weaponWraper =  new WeaponWraper();
			weaponWraper.weapon = item;
			// Each purchased weapon is paired with its icon, loaded by imageName from Resources.
			weaponWraper.img =  (Texture2D)Resources.Load(item.imageName, typeof(Texture2D));
			purchasedWeapons.Add(weaponWraper);
		}
		
		if(gunHanddle == null)
		{
			gunHanddle = GetComponent<GunHanddle>();
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	
		
		if (!FB.IsInitialized) 
		{
			FB.Init( () => {
				FB.ActivateApp();
			});
		}
	}
	
	void Update()
	{
		if(Global.isGameStarted == false)return;
		
		if(bestScore < Global.score)
		{
			bestScore = Global.score;
		}
		
		// Runs on the first frame after the game starts and switches to the saved gun index, which
		// defaults to 0.
		if(isFirstTimeUpdate)
		{
			isFirstTimeUpdate=false;
			
			//To change gun for game start
			gunHanddle.SwitchGun(SecurePlayerPrefs.GetInt("selectedGunIndex", "0", Global.PASSWORD));
		}
		
		energyBar.ValueF =  Global.playerHealth / 100;
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Global.isPause = !Global.isPause;
			itWasPaused=true;
			
			BlurCam(Global.isPause);
		}
		
		// Catches pause ending by any path, including the resume button, which clears isPause
		// without touching the blur.
		if(!Global.isPause && itWasPaused)
		{
			itWasPaused=false;
			BlurCam(Global.isPause);
			
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		
		gameEnded();
		
	}
	
	private void gameEnded()
	{
		// Health at or below zero switches OnGUI to the game over dialog.
		if(Global.playerHealth<=0)
		{
			Global.isGameOver=true;
		}
		
		if(Global.isSuccess & !successDone){
			successDone=true;
			
			int unlockLevel = SecurePlayerPrefs.GetInt("unlockLevel", "1", Global.PASSWORD);
			
			// Only winning the highest unlocked level unlocks the next one. With unlockLevel 2,
			// beating level 2 stores 3, while replaying level 1 changes nothing.
			if(selectedLevel == unlockLevel)
			{
				SecurePlayerPrefs.SetString("unlockLevel", (selectedLevel + 1) + string.Empty, Global.PASSWORD);
			}
			
			int totalGold = SecurePlayerPrefs.GetInt("totalGold", "0", Global.PASSWORD);
			
			// This run's gold is added to the saved total.
			SecurePlayerPrefs.SetString("totalGold", (totalGold + Global.gold) + string.Empty, Global.PASSWORD);
			
			SecurePlayerPrefs.SetString("bestScore", bestScore + string.Empty, Global.PASSWORD);

			PlayerPrefs.Save();
			
			//To let the app sleep again
			Screen.sleepTimeout = SleepTimeout.SystemSetting;

		}
	}
	
	void OnGUI()
	{
		if(Global.isGameStarted == false)return;
		
		if(Global.isGameOver)
		{
			DrawGameOverDialog();
			return;
		}
		
		if(Global.isSuccess)
		{
			DrawSuccessDialog();
			return;
		}
		
		//gui play
		if(!Global.isPause)
		{
			DrawGamePlayGUI();
			adIsShowing=false;
		}
		else
		{
			//gui paused
			DrawPauseDialog();
		}
	}
	
	private void DrawPauseDialog()
	{
		
		// On the first paused frame only, this saves the best score, schedules an ad 0.8 to 1.5 s
		// later, lets the screen sleep and logs the pause.
		if(!adIsShowing)
		{
			adIsShowing = true;
			
			SecurePlayerPrefs.SetString("bestScore", bestScore + string.Empty, Global.PASSWORD);
			PlayerPrefs.Save();

			Invoke("ShowAdInstertetial",Random.Range(0.8f, 1.5f));
			
			//To let the app sleep again
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			
			FB.AppEvents.LogEvent("fb_mobile_activate_app", null, new Dictionary<string, object> { 
				{ "fb_description", "Paused" }
			});
		}
		
		
		//background
		GUI.DrawTexture(rectHeadingText, gamePause);
		

		
		//play current level
		if(GUI.Button(rectBtn1,string.Empty, guiSkin.customStyles[4]))
		{
			if(isSoundOn)
				GetComponent<AudioSource>().PlayOneShot(buttonClick, 1);
			
			// Clearing isPause lets Update remove the blur on its next frame through itWasPaused.
			Global.isPause = false;
			
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		
		
		//restart
		if(GUI.Button(rectBtn2, string.Empty, guiSkin.customStyles[5]))
		{
			if(isSoundOn)
				GetComponent<AudioSource>().PlayOneShot(buttonClick, 1);
			
			// Reloading the current scene reruns Awake, which resets Global.
			StartCoroutine(Load());
			Global.isPause = false;
			
			Application.LoadLevel(Application.loadedLevel);
		}
		
		//mainmenu
		if(GUI.Button(rectBtn3, string.Empty ,guiSkin.customStyles[6]))
		{
			if(isSoundOn)
				GetComponent<AudioSource>().PlayOneShot(buttonClick, 1);
			
			StartCoroutine(Load());
			Application.LoadLevel("Menu");
		}
	}
	
	private void DrawGameOverDialog()
	{	
		if(!adIsShowing)
		{
			adIsShowing = true;
			
			BlurCam(Global.isGameOver);
			
			SecurePlayerPrefs.SetString("bestScore", bestScore + string.Empty, Global.PASSWORD);

			PlayerPrefs.Save();

			Invoke("ShowAdInstertetial",Random.Range(0.8f, 1.5f));
			
			//To let the app sleep again
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			
			// The event name starts with the level number, so level 2 logs 2GameOver.
			FB.AppEvents.LogEvent("fb_mobile_activate_app", null, new Dictionary<string, object> { 
				{ "fb_description", selectedLevel + "GameOver"}
			});
		}
		
		
		//background
		GUI.DrawTexture(rectHeadingText, gameOver);
		
		
		//restart
		if(GUI.Button(rectOverRestart, string.Empty, guiSkin.customStyles[5]))
		{
			StartCoroutine(Load());
		
			if(isSoundOn)
				GetComponent<AudioSource>().PlayOneShot(buttonClick, 1);
			
			Global.isPause = false;			
			Application.LoadLevel(Application.loadedLevel);
		}
		
		//mainmenu
		if(GUI.Button(rectOverMainMenu, string.Empty, guiSkin.customStyles[6]))
		{
			if(isSoundOn)
				GetComponent<AudioSource>().PlayOneShot(buttonClick, 1);
			
			StartCoroutine(Load());
			
			Application.LoadLevel("Menu");
		}
	}
	
	private void DrawSuccessDialog()
	{
		if(!adIsShowing)
		{
			adIsShowing = true;
			
			BlurCam(Global.isSuccess);
			
			//To let the app sleep again
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			
			FB.AppEvents.LogEvent("fb_mobile_activate_app", null , new Dictionary<string, object> { 
				{ "fb_description", selectedLevel + "Success"}
			});
		}
		
		//background
		GUI.DrawTexture(rectHeadingText, gameSuccess);


		//play next level
		if(selectedLevel<6 && GUI.Button(rectBtn1, string.Empty, guiSkin.customStyles[8]))
		{	
			if(isSoundOn)
				GetComponent<AudioSource>().PlayOneShot(buttonClick, 1);
			
			StartCoroutine(Load());
			
			selectedLevel++;
			if(selectedLevel<=3)
			{
				SecurePlayerPrefs.SetString("selectedLevel", selectedLevel + string.Empty, Global.PASSWORD);
				PlayerPrefs.Save();
			}
			
			FB.AppEvents.LogEvent("fb_mobile_activate_app", null, new Dictionary<string, object> { 
				{ "fb_description", selectedLevel + "NextMission"}
			});
			
			switch(selectedLevel)
			{
			case 1: 
				Application.LoadLevel("GamePlay1");
				break;
			case 2: 
				Application.LoadLevel("GamePlay2");
				break;
			case 3: 
				Application.LoadLevel("GamePlay3");
				break;
			case 4:
			case 5:
				Application.LoadLevel("Final");
				break;
			}
		}
		
		//restart
		if(GUI.Button(rectBtn2, string.Empty, guiSkin.customStyles[5]))
		{
			if(isSoundOn)
				GetComponent<AudioSource>().PlayOneShot(buttonClick, 1);
			
			StartCoroutine(Load());
			Global.isPause = false;			
			Application.LoadLevel(Application.loadedLevel);
		}
		
		//mainmenu
		if(GUI.Button(rectBtn3, string.Empty, guiSkin.customStyles[6]))
		{
			if(isSoundOn)
				GetComponent<AudioSource>().PlayOneShot(buttonClick, 1);
			
			StartCoroutine(Load());
			
			Application.LoadLevel("Menu");
		}
	}
	
	private void DrawGamePlayGUI()
	{
		//pause
		if(GUI.Button(rectPlayPauseBtn,string.Empty ,guiSkin.customStyles[7]))
		{
			if(isSoundOn)
				GetComponent<AudioSource>().PlayOneShot(buttonClick, 1);
			
			Global.isPause = true;			
			itWasPaused = true;
			BlurCam(Global.isPause);
		}

		// Unequipped weapons stack down the left from y 68 in 55 px steps, while the equipped one
		// is drawn at the top centre instead. With three weapons owned and the second equipped,
		// the buttons sit at 68 and 123.
		topWeapon = 68;		
		foreach(WeaponWraper item in purchasedWeapons)
		{
			// Guns is indexed by the stored gunIndex, so each purchased weapon's index must fall
			// inside it.
			Gun tempGun = gunHanddle.Guns[item.weapon.gunIndex];
			if(item.weapon.gunIndex != gunHanddle.GunIndex)
			{
				GUI.Label(new Rect(87,topWeapon+20,100,45), tempGun.AmmoPackMax+tempGun.currentBulletsInMagazine+"/"+(tempGun.AmmoPack+tempGun.Clip),guiSkin.customStyles[10]);
				if(GUI.Button(new Rect(7,topWeapon,100,45), item.img, guiSkin.customStyles[0]))
				{
					if(isSoundOn)
						GetComponent<AudioSource>().PlayOneShot(buttonClick, 1);
					gunHanddle.SwitchGun(item.weapon.gunIndex);
					
					// The chosen index is saved so that the next level's first Update equips it.
					SecurePlayerPrefs.SetString("selectedGunIndex", item.weapon.gunIndex + string.Empty, Global.PASSWORD);
					PlayerPrefs.Save();
				}
				topWeapon+=55;
			}
			else
			{
				GUI.DrawTexture(rectTopGun,item.img);
				GUI.Label(rectTopAmo , tempGun.AmmoPackMax+tempGun.currentBulletsInMagazine+"/"+(tempGun.AmmoPack+tempGun.Clip), guiSkin.customStyles[9]);
			}
		}
	}
	
	
	private void BlurCam(bool enable)
	{
		blurEffect.enabled = enable;
	}
	
	/// <summary>
	/// Called through Invoke by name, so renaming it breaks the dialogs. totalIntertitialShown
	/// counts calls starting from 1: a stored 1 shows nothing and saves 2. At 2 or any multiple of
	/// 3 it tries to show an ad, and if none is loaded the count stays the same, so the next call
	/// tries again.
	/// </summary>
	private void ShowAdInstertetial()
	{
		int totalIntertitialShown = SecurePlayerPrefs.GetInt("totalIntertitialShown", "1", Global.PASSWORD);
		
		if(totalIntertitialShown==2 || totalIntertitialShown%3==0)
		{
			int totalIntertitials = SecurePlayerPrefs.GetInt("totalIntertitials", "1", Global.PASSWORD);
			
			// The parity of totalIntertitials picks which of the first two sources is tried first.
			// Showing from either one flips the parity, while the Google fallback leaves it
			// unchanged, so the same order repeats.
			if(totalIntertitials%2==0)
			{
				if(startAppAds.isAdLoaded())
				{
					totalIntertitialShown++;
					totalIntertitials++;
					startAppAds.showAd(); 
					startAppAds.loadAd();
				}
				else if(LeadBoltAds.isLeadboltLoaded)
				{
					totalIntertitialShown++;
					totalIntertitials++;
					LeadBoltAds.loadModule();
				}
				else if (googleMobileAdsScript.interstitial.IsLoaded()) 
				{
					totalIntertitialShown++;	
					googleMobileAdsScript.ShowInterstitial();
				}
			}
			else
			{
				if(LeadBoltAds.isLeadboltLoaded)
				{
					totalIntertitialShown++;
					totalIntertitials++;
					LeadBoltAds.loadModule();
				}
				else if(startAppAds.isAdLoaded())
				{
					totalIntertitialShown++;
					totalIntertitials++;
					startAppAds.showAd(); 
					startAppAds.loadAd();
				}
				else if (googleMobileAdsScript.interstitial.IsLoaded()) 
				{
					totalIntertitialShown++;	
					googleMobileAdsScript.ShowInterstitial();
				}
			}
			
			SecurePlayerPrefs.SetString("totalIntertitials", totalIntertitials + string.Empty, Global.PASSWORD);
		}
		else
		{
			totalIntertitialShown++;
		}

		SecurePlayerPrefs.SetString("totalIntertitialShown", totalIntertitialShown + string.Empty, Global.PASSWORD);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Starts the large activity spinner before the caller's LoadLevel and yields once.
	/// </summary>
	IEnumerator Load()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds(0.0f);
	}
	
	#endregion
	
	#region helper methods
	class WeaponWraper{
		public Weapon weapon;
		public Texture2D img;
	}	
	#endregion
}
