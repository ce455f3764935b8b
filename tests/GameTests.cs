// Each job of shared/SCOPE.md through the example's scenes, the engine stand-in's frames and its
// input, then the rules the jobs rest on. The tests share static state, so they run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable
{
	const string Start = "click 400 570", Shoot1 = "touch 900 600";
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	public GameTests()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		UnityEngine.Random.generator = new System.Random(1);
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefsFile);
	}

	static void Save(string key, object value)
	{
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
		output.GetStringBuilder().Clear();
		if (!commands.All(Game.Run)) output.WriteLine("ENDED");
		return output.ToString();
	}

	[Fact]
	public void Briefing_ShowsTheSavedMissionAndStartRemovesIt()
	{
		string shown = Play("1", "show");
		Assert.Contains("\"MISSION: 1\"", shown);
		Assert.Contains("RELEASE HOSTAGES", shown);
		Assert.Contains("fb_description=startLevel 1", shown);
		Assert.Contains("Briefing plays Mission1Voice", shown);
		Assert.Equal(3f, Global.playerHealthReduceRatio);
		Then(Start);
		Assert.True(Global.isGameStarted && Global.genObjs);
		Assert.Null(Find<LevelStart>());
		Assert.False(Find<AudioSource>().gameObject.name == "Briefing" && Find<AudioSource>().isPlaying);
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
		Assert.Contains("Ad shown: Google banner", output.ToString() + shown);
		Assert.Contains("\"Weapons/Gun0\" style GunButton", shown);
	}

	[Fact]
	public void EnemyWaves_SpawnOnlyAfterStartAtMostThreeAliveAndStopAfterTargetPlusThree()
	{
		Play("1", "wait 5");
		Assert.Empty(Enemies());
		Then(Start, "wait 4", "wait 0.5");
		GameObject first = Assert.Single(Enemies());
		PatrolBehavior patrol = first.GetComponent<PatrolBehavior>();
		Assert.True(patrol.enabled && !first.GetComponent<RandomWalk>().enabled && first.GetComponent<Animation>().isPlaying);
		Assert.NotEqual(30f, first.transform.position.z);
		Then("wait 20");
		Assert.Equal(3, Enemies().Length);
		int spawned = 3;
		for (int i = 0; i < 10; i++)
		{
			Array.ForEach(Enemies(), UnityEngine.Object.Destroy);
			Then("wait 4");
			spawned += Enemies().Length;
		}
		Assert.Equal(8, spawned);
	}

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
}
