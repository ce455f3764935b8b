// Each of the game's parts through the example's scenes, the engine stand-in's frames and its
// input, then the rules they rest on. The tests share static state, so they run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable
{
	/// <summary>
	/// Command strings for Game.Run: Start is the click that starts a level from its briefing, and
	/// Shoot1 is a touch that fires the current gun.
	/// </summary>
	const string Start = "click 400 570", Shoot1 = "touch 900 600";
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	/// <summary>
	/// A new file name for each test, so saved values never carry from one test into the next;
	/// Dispose deletes it.
	/// </summary>
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	public GameTests()
	{
		// The PlayerPrefs stub reads this variable on every access and reloads its store when the
		// path changes, so setting it here points all saves at prefsFile.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		// A fixed seed makes spawn choices and random sounds the same on every run, so the counts
		// asserted below stay stable.
		UnityEngine.Random.generator = new System.Random(1);
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		// Time is static, so a timeScale changed by a test must be reset or it would alter the
		// next one.
		Time.timeScale = 1;
		File.Delete(prefsFile);
	}

	static void Save(string key, object value)
	{
		// Adding string.Empty turns any value into text. PlayerPrefs.Save writes the file at once,
		// which the prefs test then reads directly.
		SecurePlayerPrefs.SetString(key, value + string.Empty, Global.PASSWORD);
		PlayerPrefs.Save();
	}

	static int Saved(string key) => SecurePlayerPrefs.GetInt(key, "-1", Global.PASSWORD);
	static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();
	static GameObject[] Enemies() => GameObject.FindGameObjectsWithTag("Enemy");

	string Play(string argument, params string[] commands)
	{
		Game.Open(argument);
		return Then(commands);
	}

	/// <summary>Runs the commands and returns what they printed; "ENDED" when the run ends.</summary>
	string Then(params string[] commands)
	{
		// Clearing the buffer first makes the result hold only what this batch of commands
		// printed.
		output.GetStringBuilder().Clear();
		// All stops at the first command that returns false, so any later commands are skipped and
		// ENDED is appended.
		if (!commands.All(Game.Run)) output.WriteLine("ENDED");
		return output.ToString();
	}

	/// <summary>
	/// Starting the level stops the briefing voice and destroys LevelStart. The test therefore
	/// keeps the AudioSource beforehand, because Find gives null afterwards.
	/// </summary>
	[Fact]
	public void Briefing_ShowsTheSavedMissionAndStartRemovesIt()
	{
		string shown = Play("1", "show");
		Assert.Contains("\"MISSION: 1\"", shown);
		Assert.Contains("RELEASE HOSTAGES", shown);
		Assert.Contains("fb_description=startLevel 1", shown);
		Assert.Contains("Briefing plays Mission1Voice", shown);
		Assert.Equal(3f, Global.playerHealthReduceRatio);
		AudioSource voice = Find<LevelStart>().GetComponent<AudioSource>();
		Then(Start);
		Assert.True(Global.isGameStarted && Global.genObjs);
		Assert.Null(Find<LevelStart>());
		Assert.False(voice.isPlaying);
	}

	[Fact]
	public void GameStart_ReadsTheSavedSettingsAndSwitchesToTheSavedGun()
	{
		Save("purchasedGuns", "0,1");
		Save("selectedGunIndex", 1);
		Save("MusicOn", "False");
		string shown = Play("1", Start, "show");
		Assert.Equal(1, Find<GunHanddle>().GunIndex);
		Assert.True(AudioListener.pause);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Contains("Ad shown: Google banner", shown);
		Assert.Contains("\"Weapons/Gun0\" style GunButton", shown);
	}

	/// <summary>
	/// Level one's kill target is 5, as in the success test, and waves stop after 5 + 3 = 8 spawns.
	/// </summary>
	[Fact]
	public void EnemyWaves_SpawnOnlyAfterStartAtMostThreeAliveAndStopAfterTargetPlusThree()
	{
		Play("1", "wait 5");
		Assert.Empty(Enemies());
		// Neither five seconds before Start nor four after it spawns anything. The half second
		// that follows brings exactly one enemy.
		Then(Start, "wait 4", "wait 0.5");
		GameObject first = Assert.Single(Enemies());
		PatrolBehavior patrol = first.GetComponent<PatrolBehavior>();
		Assert.True(patrol.enabled && !first.GetComponent<RandomWalk>().enabled && first.GetComponent<Animation>().isPlaying);
		Assert.NotEqual(30f, first.transform.position.z);
		// After 20 more seconds no more than three enemies are alive at once.
		Then("wait 20");
		Assert.Equal(3, Enemies().Length);
		int spawned = 3;
		// Each round destroys every enemy before waiting again, so each enemy found afterwards is
		// newly spawned. Ten rounds add 5 more to the first 3, and then spawning stops.
		for (int i = 0; i < 10; i++)
		{
			Array.ForEach(Enemies(), UnityEngine.Object.Destroy);
			Then("wait 4");
			spawned += Enemies().Length;
		}
		Assert.Equal(8, spawned);
	}

	/// <summary>
	/// Level three's kill target is 7, as in the progress test, so twelve rounds of spawning and
	/// clearing yield 7 + 3 = 10 patrols. With the fixed seed, both a running and a walking patrol
	/// appear.
	/// </summary>
	[Fact]
	public void EnemyWaves_OnLevelThreeSomeRun()
	{
		Play("3", Start);
		var patrols = Enumerable.Range(0, 12).SelectMany(i =>
		{
			Then("wait 4");
			GameObject[] found = Enemies();
			Array.ForEach(found, UnityEngine.Object.Destroy);
			return found.Select(e => e.GetComponent<PatrolBehavior>());
		}).ToList();
		Assert.Equal(10, patrols.Count);
		Assert.Contains(patrols, p => p.isRunnign && p.patrolWalkSpeed == 2f && p.patrolWalkAnimationList[0].name == "Run1");
		Assert.Contains(patrols, p => !p.isRunnign && p.patrolWalkSpeed == 1f);
	}

	/// <summary>
	/// Dragging a touch 40 pixels right turns the player to a yaw of 2 degrees. Holding the
	/// lower-left point for one second moves it about 2.5 to 2.8 on z.
	/// </summary>
	[Fact]
	public void TouchControls_AimMoveShootZoomAndJump_NoneWhilePausedNorJustAfter()
	{
		Save("purchasedGuns", "0,1");
		Play("1", Start, "wait 0.3", "touch 500 300", "touch 540 280", "lift");
		Transform player = Find<FPSController>().transform;
		Assert.Equal(2f, player.eulerAngles.y, 3);
		Then("touch 120 530", "wait 1", "lift");
		Assert.InRange(player.position.z, 2.5f, 2.8f);
		GunHanddle guns = Find<GunHanddle>();
		Then(Shoot1, "lift");
		Assert.Equal(29, guns.CurrentGun.currentBulletsInMagazine);
		// The click lands inside gun 1's button at (7,68,100,45) and switches to it. The touch at
		// (920,400) then turns the scope on, and the next touch turns it off.
		Assert.Contains("\"Scope\"", Then("click 50 90", "touch 920 400", "lift", "show"));
		Assert.DoesNotContain("\"Scope\"", Then("touch 920 400", "lift", "show"));
		// A jump lifts the player above 1.5 within 0.2 seconds. After two more seconds it is back
		// at its standing height of 1.
		Then("key Jump", "wait 0.2");
		Assert.True(player.position.y > 1.5f);
		Then("wait 2");
		Assert.Equal(1f, player.position.y);
		// While paused, shooting and jumping change nothing, and a shot right after resuming at
		// (350,400) is also ignored. After another 0.2 seconds a shot takes one bullet again.
		Then("key Escape", Shoot1, "lift", "key Jump", "click 350 400", Shoot1, "lift", "wait 0.1");
		Assert.Equal(5, guns.CurrentGun.currentBulletsInMagazine);
		Assert.Equal(1f, player.position.y);
		Then("wait 0.2", Shoot1, "lift");
		Assert.Equal(4, guns.CurrentGun.currentBulletsInMagazine);
	}

	/// <summary>
	/// A magazine of 30 refilled from 40 spares leaves 10 spares, and the shot then takes one
	/// round, giving 29. With both counts at 0, nothing changes.
	/// </summary>
	[Fact]
	public void Shooting_RefillsAnEmptyMagazineFromTheSparesAndStopsWhenBothAreEmpty()
	{
		Play("1", Start, "wait 0.3");
		Gun gun = Find<GunHanddle>().CurrentGun;
		gun.currentBulletsInMagazine = 0;
		gun.AmmoPackMax = 40;
		Then(Shoot1, "lift");
		Assert.Equal((29, 10), (gun.currentBulletsInMagazine, gun.AmmoPackMax));
		gun.currentBulletsInMagazine = gun.AmmoPackMax = 0;
		Then(Shoot1, "lift");
		Assert.Equal((0, 0), (gun.currentBulletsInMagazine, gun.AmmoPackMax));
	}

	/// <summary>
	/// The click at (50,90) falls inside the other gun's button, switching guns and saving the
	/// choice. Health 40 shows as a bar value of 0.4.
	/// </summary>
	[Fact]
	public void Hud_ShowsTheGunAndAmmo_AnotherGunsButtonSwitchesAndSaves_HealthBarFollows()
	{
		Save("purchasedGuns", "0,1");
		string shown = Play("1", Start, "show");
		Assert.Contains("Texture (412,7,100,45) \"Weapons/Gun0\"", shown);
		Assert.Contains("\"120/120\" style Ammo", shown);
		Assert.Contains("Button (7,68,100,45) \"Weapons/Gun1\" style GunButton", shown);
		Assert.Contains("\"25/25\" style GunAmmo", shown);
		Then("click 50 90");
		Assert.Equal(1, Find<GunHanddle>().GunIndex);
		Assert.Equal(1, Saved("selectedGunIndex"));
		Global.playerHealth = 40;
		Then("wait 0.1");
		Assert.Equal(0.4f, Find<EnergyBar>().ValueF, 3);
	}

	/// <summary>
	/// A saved count of 2 makes this pause show an interstitial, as in the second row of the theory
	/// below. The score of 40 beats the saved best of 30, so it replaces it.
	/// </summary>
	[Fact]
	public void PauseDialog_BlursSavesLogsAndShowsAnAd_ThenResumeRestartMainMenu()
	{
		Save("totalIntertitialShown", 2);
		Save("bestScore", 30);
		Play("1", Start);
		Global.score = 40;
		string shown = Then("click 20 30", "wait 2", "show");
		Assert.True(Global.isPause && Find<BlurEffect>().enabled);
		Assert.Contains("\"PausedHeading\"", shown);
		Assert.Contains("fb_description=Paused", shown);
		Assert.Contains("Ad shown: Leadbolt interstitial", shown);
		Assert.Equal(40, Saved("bestScore"));
		Then("click 350 400", "wait 0.1");
		Assert.False(Global.isPause || Find<BlurEffect>().enabled);
		// Escape pauses again, and (500,400) restarts the same level, bringing the briefing back.
		// Main menu at (650,400) ends the run.
		Assert.Contains("Scene GamePlay1", Then("key Escape", "click 500 400"));
		Assert.NotNull(Find<LevelStart>());
		Assert.Contains("ENDED", Then(Start, "key Escape", "click 650 400"));
	}

	/// <summary>
	/// With no best score saved, the score of 70 becomes the best. Restart is at (400,400) and main
	/// menu at (600,400) on this dialog.
	/// </summary>
	[Fact]
	public void GameOverDialog_WhenHealthRunsOut_BlursSavesAndLogs_ThenRestartOrMainMenu()
	{
		Play("1", Start);
		Global.score = 70;
		Global.playerHealth = 0;
		string shown = Then("wait 2", "show");
		Assert.True(Global.isGameOver && Find<BlurEffect>().enabled);
		Assert.Contains("\"GameOverHeading\"", shown);
		Assert.Contains("fb_description=1GameOver", shown);
		Assert.Equal((70, 2), (Saved("bestScore"), Saved("totalIntertitialShown")));
		Assert.Contains("Scene GamePlay1", Then("click 400 400"));
		Then(Start);
		Global.playerHealth = 0;
		Assert.Contains("ENDED", Then("wait 0.1", "click 600 400"));
	}

	/// <summary>
	/// Six kills with no headshots fail level two. The progress test passes it with six kills and
	/// one headshot.
	/// </summary>
	[Fact]
	public void GameOver_WhenTheKillsAreMadeWithTooFewHeadshots()
	{
		Play("2", Start);
		Global.totalKill = 6;
		Global.headShots = 0;
		Then("wait 0.1");
		Assert.True(Global.isGameOver && !Global.isSuccess);
	}

	/// <summary>
	/// The saved 100 gold plus the 20 earned gives 120, even after a whole second of frames, so the
	/// gold is added once.
	/// </summary>
	[Fact]
	public void SuccessDialog_UnlocksTheNextLevelAddsTheGoldOnceAndGoesOn()
	{
		Save("totalGold", 100);
		Play("1", Start);
		(Global.gold, Global.score, Global.totalKill) = (20, 50, 5);
		string shown = Then("wait 1", "show");
		Assert.Contains("\"SuccessHeading\"", shown);
		Assert.Contains("fb_description=1Success", shown);
		Assert.Equal((2, 120, 50), (Saved("unlockLevel"), Saved("totalGold"), Saved("bestScore")));
		Assert.Contains("Scene GamePlay2", Then("click 350 400"));
		Assert.Equal(2, Saved("selectedLevel"));
	}

	/// <summary>
	/// With level three already unlocked, finishing level two leaves it at 3. Finishing level three
	/// with 7 kills and 2 headshots opens the Final scene and raises it to 4.
	/// </summary>
	[Fact]
	public void Progress_ReplayingAnEarlierLevelUnlocksNothing_AndFinalComesAfterLevelThree()
	{
		Save("unlockLevel", 3);
		Play("2", Start);
		(Global.totalKill, Global.headShots) = (6, 1);
		Assert.Contains("Scene GamePlay3", Then("wait 0.1", "click 350 400"));
		Assert.Equal(3, Saved("unlockLevel"));
		Then(Start);
		(Global.totalKill, Global.headShots) = (7, 2);
		Assert.Contains("Scene Final", Then("wait 0.1", "click 350 400"));
		Assert.Equal((4, 3), (Saved("unlockLevel"), Saved("selectedLevel")));
	}

	/// <summary>
	/// Each pause adds one to the shown counter. The turn counter rises by one when the row's first
	/// two networks show, but not on the first row or on the fallback row.
	/// </summary>
	[Theory]
	[InlineData(1, 1, false, null, 2, 1)]
	[InlineData(2, 1, false, "Leadbolt", 3, 2)]
	[InlineData(3, 2, false, "StartApp", 4, 3)]
	[InlineData(6, 2, true, "Google", 7, 2)]
	public void Interstitials_TheSavedCountersPickWhenAndWhichNetwork(int shown, int turns, bool othersEmpty, string network, int shownAfter, int turnsAfter)
	{
		Save("totalIntertitialShown", shown);
		Save("totalIntertitials", turns);
		Play("1", Start);
		if (othersEmpty)
		{
			// Calling showAd first and clearing the loaded flag leave neither of the other
			// networks with an ad ready, so the fallback network is used.
			Find<StartAppAds>().showAd();
			LeadBoltAds.isLeadboltLoaded = false;
		}
		string printed = Then("key Escape", "wait 2");
		if (network == null) Assert.DoesNotContain("interstitial", printed);
		else Assert.Contains($"Ad shown: {network} interstitial", printed);
		Assert.Equal((shownAfter, turnsAfter), (Saved("totalIntertitialShown"), Saved("totalIntertitials")));
	}

	/// <summary>
	/// Pointing the file elsewhere makes the store reload from a missing file, so the default "7"
	/// comes back. Pointing it back reloads 4321 from disk.
	/// </summary>
	[Fact]
	public void SavedPreferences_RoundTripEncryptedLastBetweenRunsAndGiveTheDefaultForANewKey()
	{
		Save("totalGold", 4321);
		Assert.DoesNotContain("4321", File.ReadAllText(prefsFile));
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile + ".other");
		Assert.Equal("7", SecurePlayerPrefs.GetString("totalGold", "7", Global.PASSWORD));
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Assert.Equal(4321, SecurePlayerPrefs.GetInt("totalGold", "0", Global.PASSWORD));
	}

	/// <summary>
	/// The click at (500,200) hits a store button and prints the page it opens. The click at
	/// (20,20) ends the run.
	/// </summary>
	[Fact]
	public void FinalScreen_ShowsItsButtonsWhichOpenTheStoresAndLog()
	{
		string shown = Play("Final", "show", "click 500 200");
		Assert.Contains("\"FinalBackground\"", shown);
		Assert.Contains("Well done commando", shown);
		Assert.Contains("Button (737,407,205,154) \"Game4\"", shown);
		Assert.Contains("fb_description=FuryFinalScene", shown);
		Assert.Contains("Opens https://play.google.com/store/apps/details?id=com.example.game1", shown);
		Assert.Contains("ENDED", Then("click 20 20"));
	}

	/// <summary>
	/// Starting from the Empty scene keeps game objects out of the way. A single frame of "wait 0"
	/// runs the init callback and removes the loader object.
	/// </summary>
	[Fact]
	public void Facebook_InitLoadsTheIosImplementationWhichGetsActivationAndEvents()
	{
		Host.Clear("Empty");
		bool done = false;
		FB.Init(() => { done = true; FB.ActivateApp(); });
		string printed = Then("wait 0");
		FB.AppEvents.LogEvent("e", null, new Dictionary<string, object> { { "fb_description", "x" } });
		Assert.True(done && FB.IsInitialized);
		Assert.Contains("IOSFacebook: ActivateApp", printed);
		// The LogEvent call comes after Then returned its text, so the whole captured output is
		// searched.
		Assert.Contains("IOSFacebook: LogEvent e  fb_description=x", output.ToString());
		Assert.Null(Find<FB.CompiledFacebookLoader>());
	}

	/// <summary>
	/// One in three of 300 sources gives about 100, hence the range 70 to 130. A timeScale of 0.2
	/// gives a pitch of 0.5, the lower limit, while 0.8 carries over as it is.
	/// </summary>
	[Fact]
	public void HitSound_PlaysARandomClipOneTimeInThree_PitchFollowsTimeScaleNotBelowHalf()
	{
		Host.Clear("Empty");
		AudioClip[] clips = { new AudioClip { name = "Hit1" }, new AudioClip { name = "Hit2" } };
		List<AudioSource> sources = Enumerable.Range(0, 300).Select(i =>
		{
			GameObject enemy = new GameObject("Enemy");
			enemy.AddComponent<AS_SoundOnHit>().Sounds = clips;
			return enemy.GetComponent<AudioSource>();
		}).ToList();
		Time.timeScale = 0.2f;
		Then("wait 0");
		Assert.InRange(sources.Count(s => s.isPlaying), 70, 130);
		Assert.Equal(clips, sources.Where(s => s.isPlaying).Select(s => s.clip).Distinct().OrderBy(c => c.name));
		Assert.All(sources, s => Assert.Equal(0.5f, s.pitch));
		Time.timeScale = 0.8f;
		Then("wait 0");
		Assert.All(sources, s => Assert.Equal(0.8f, s.pitch));
	}

	/// <summary>
	/// Labels are stacked 40 pixels apart starting at y 10, and the click at (80,40) sets the bar
	/// that is found to 0.5.
	/// </summary>
	[Fact]
	public void BarSliders_ALabelAndSliderPerBar_TheSliderSetsItsBar()
	{
		string shown = Play("Bars", "click 80 40", "show");
		Assert.Contains("Label (10,10,140,20) \"Health\"", shown);
		Assert.Contains("Label (10,50,140,20) \"Armour\"", shown);
		Assert.Equal(0.5f, Find<EnergyBar>().ValueF, 3);
	}
}
