// The host: it plays the engine's part. It builds each scene from the game's real classes, with
// blank placeholder art, runs frames and feeds the user's clicks, touches and keys from standard input.
using System.Globalization;
using System.Linq;
using EnergyBarToolkit;
using UnityEngine;

public static class Game
{
	/// <summary>
	/// The build's scene list, handed to Host.scenes in Open. Only the GamePlay scenes and Final
	/// can be built here; a request for Menu ends the run.
	/// </summary>
	public static readonly string[] Scenes = { "Menu", "GamePlay1", "GamePlay2", "GamePlay3", "Final" };

	static void Main(string[] args)
	{
		// Open returns false when Build rejects the scene, for example for the argument "Menu" or
		// an unknown name. In that case no input is read.
		if (!Open(args.FirstOrDefault())) return;
		string line;
		// Commands are read until standard input ends or until Run returns false because a scene
		// change asked for a scene that Build rejects.
		while ((line = System.Console.ReadLine()) != null && Run(line)) { }
	}

	/// <summary>Opens what the argument names: a level number (saved as the selected level, as the menu
	/// does before a mission), Final or Bars; without one, the mission at the saved level.</summary>
	public static bool Open(string argument)
	{
		// Click and touch coordinates read from input are in these pixels, with y from the top;
		// Host turns them to bottom-left for the scripts.
		Screen.width = 1024;
		Screen.height = 768;
		Host.scenes = Scenes;
		// A number is saved and then read back on the last line of Open. For example, "5" opens
		// GamePlay3 through the clamp, and "0" or "-2" opens GamePlay1.
		if (int.TryParse(argument, out int level))
		{
			// Adding string.Empty turns the number into text, because SecurePlayerPrefs stores
			// strings and GetInt parses them back.
			SecurePlayerPrefs.SetString("selectedLevel", level + string.Empty, Global.PASSWORD);
			PlayerPrefs.Save();
		}
		else if (argument != null) return Build(argument);
		// With no argument and nothing saved, the default "1" opens GamePlay1.
		return Build("GamePlay" + System.Math.Clamp(SecurePlayerPrefs.GetInt("selectedLevel", "1", Global.PASSWORD), 1, 3));
	}

	/// <summary>Runs one input command and its frames; false when the run ends.</summary>
	public static bool Run(string command)
	{
		string[] words = command.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		// Parses with the invariant culture, so "0.5" reads the same everywhere. A missing word or
		// a bad number throws, and nothing catches it.
		float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		int frames = 1;
		// An empty line gives null here, so it falls to the help text.
		switch (words.FirstOrDefault())
		{
			case "click": Host.Click(Number(1), Number(2)); break;
			case "touch": Host.Touch(Number(1), Number(2)); break;
			case "lift": Host.Lift(); break;
			case "key": Host.Key(words[1]); break;
			// Runs at 60 frames a second, so "wait 0.5" gives 30 frames and "wait 0.001" rounds to
			// 0, which is raised to 1.
			case "wait": frames = System.Math.Max(1, (int)System.Math.Round(Number(1) * 60)); break;
			// The header prints before the frame; that frame then lists its controls and objects
			// through Host.Frame(true).
			case "show": System.Console.WriteLine($"[{Host.loadedScene} at {Time.time:0.00} s]"); break;
			default:
				System.Console.WriteLine("commands: click X Y, touch X Y, lift, key Escape|Jump, wait SECONDS, show");
				// Help runs no frame.
				return true;
		}
		// Every other command runs at least one frame, which is when a click, touch or key takes
		// effect.
		for (int i = 0; i < frames; i++)
		{
			Host.Frame(words[0] == "show");
			// Checked after each frame, so a scene asked for midway through a wait is built at
			// once and the remaining frames run in it.
			if (Host.requestedScene != null && !Build(Host.requestedScene)) return false;
		}
		return true;
	}

	static bool Build(string scene)
	{
		// && binds tighter than ||, so Menu is refused and otherwise any name starting with
		// GamePlay, or Final, or Bars is accepted. For example, "GamePlay7" builds a mission.
		if (scene == "Menu" || !scene.StartsWith("GamePlay") && scene != "Final" && scene != "Bars")
		{
			System.Console.WriteLine(scene + " is not part of this code: the run ends.");
			return false;
		}
		System.Console.WriteLine("Scene " + scene);
		// The old scene's objects and pending calls are dropped before the new ones are made.
		Host.Clear(scene);
		if (scene == "Final") BuildFinal();
		else if (scene == "Bars") BuildBars();
		else BuildMission();
		return true;
	}

	/// <summary>
	/// A blank asset that carries only its name, which is what the stub GUI prints for it.
	/// </summary>
	static T Art<T>(string name) where T : Object, new() => new T { name = name };

	/// <summary>
	/// Each custom style is made from its name through GUIStyle's implicit conversion from string.
	/// </summary>
	static GUISkin Skin() => new GUISkin
	{
		name = "Skin",
		customStyles = new[] { "GunButton", "Message", "Style2", "Style3", "Resume", "Restart", "MainMenu", "Pause", "NextMission", "Ammo", "GunAmmo" }
			.Select(n => (GUIStyle)n).ToArray()
	};

	/// <summary>
	/// An empty object on the ground plane at (x, 0, z).
	/// </summary>
	static Transform At(string name, float x, float z)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, 0, z);
		return g.transform;
	}

	static GeneratePoints.WalkPoints Route(params Transform[] points) => new GeneratePoints.WalkPoints { points = points };

	static void BuildMission()
	{
		BlurEffect blur = new GameObject("Camera").AddComponent<BlurEffect>();
		blur.enabled = false;
		GameObject ads = new GameObject("Ads");

		GameObject player = At("Player", 0, 0).gameObject;
		// Raises the player one unit above the ground the waypoints stand on.
		player.transform.position.y = 1;
		player.AddComponent<AudioSource>();
		// Only the second gun has a scope texture, so GunHanddle.Zoom does nothing while the first
		// is in hand.
		player.AddComponent<GunHanddle>().Guns = new[]
		{
			new Gun { Clip = 30, currentBulletsInMagazine = 30, AmmoPack = 90, AmmoPackMax = 90 },
			new Gun { Clip = 5, currentBulletsInMagazine = 5, AmmoPack = 20, AmmoPackMax = 20, CrosshairZoom = Art<Texture2D>("Scope") },
		};
		FPSInputController input = player.AddComponent<FPSInputController>();
		// In top-left GUI coordinates this pad covers x 20 to 220 and y 520 to 720, near the
		// bottom-left of the 1024 by 768 screen.
		input.touchMove = new TouchScreenVal(new Rect(20, 520, 200, 200)) { PadTexture = Art<Texture2D>("MovePad") };
		input.shootTexture = Art<Texture2D>("ShootButton");
		input.zoomTexture = Art<Texture2D>("ZoomButton");
		GamePlay play = player.AddComponent<GamePlay>();
		play.googleMobileAdsScript = ads.AddComponent<GoogleMobileAdsScript>();
		play.startAppAds = ads.AddComponent<StartAppAds>();
		play.energyBar = new GameObject("HealthBar").AddComponent<EnergyBar>();
		play.blurEffect = blur;
		play.buttonClick = Art<AudioClip>("ButtonClick");
		play.guiSkin = Skin();
		play.gamePause = Art<Texture2D>("PausedHeading");
		play.gameOver = Art<Texture2D>("GameOverHeading");
		play.gameSuccess = Art<Texture2D>("SuccessHeading");

		GameObject briefing = new GameObject("Briefing");
		briefing.AddComponent<AudioSource>();
		LevelStart start = briefing.AddComponent<LevelStart>();
		start.mySkin = Skin();
		start.bgImage = Art<Texture2D>("BriefingBackground");
		start.audioMission1 = Art<AudioClip>("Mission1Voice");

		// Kept out of the live scene, so the prefab's own scripts never run; only the copies that
		// the spawner makes do.
		GameObject enemy = Host.Prefab(new GameObject("Enemy") { tag = "Enemy" });
		enemy.AddComponent<PatrolBehavior>().enabled = false;
		enemy.AddComponent<RandomWalk>();
		enemy.AddComponent<Animation>();
		enemy.AddComponent<AS_SoundOnHit>().Sounds = new[] { Art<AudioClip>("Hit1"), Art<AudioClip>("Hit2") };
		GeneratePoints spawner = new GameObject("Spawner").AddComponent<GeneratePoints>();
		spawner.generateObjects = new[] { enemy };
		// The four corners of a rectangle: A (10, 20), B (-10, 20), C (10, 40) and D (-10, 40).
		Transform[] p = { At("WayPointA", 10, 20), At("WayPointB", -10, 20), At("WayPointC", 10, 40), At("WayPointD", -10, 40) };
		// Two spawn points outside the rectangle, east at x 20 and west at x -20. Each has two
		// routes over the waypoints.
		spawner.objectRoot = new[]
		{
			new GeneratePoints.ObjectRoot { generatePoint = At("SpawnEast", 20, 30), walkPoints = new[] { Route(p[0], p[2]), Route(p[2], p[3], p[1]) } },
			new GeneratePoints.ObjectRoot { generatePoint = At("SpawnWest", -20, 30), walkPoints = new[] { Route(p[1], p[3]), Route(p[3], p[2], p[0]) } },
		};
		spawner.walkAnimationList = new[] { Art<AnimationClip>("Walk1"), Art<AnimationClip>("Walk2") };
		spawner.runAnimationList = new[] { Art<AnimationClip>("Run1"), Art<AnimationClip>("Run2") };
		spawner.skb1 = Art<Material>("Sky1");
		spawner.skb2 = Art<Material>("Sky2");
		spawner.skb3 = Art<Material>("Sky3");
		spawner.skb4 = Art<Material>("Sky4");
	}

	static void BuildFinal()
	{
		FinalScene final = new GameObject("FinalScene").AddComponent<FinalScene>();
		final.texBg = Art<Texture2D>("FinalBackground");
		final.game1 = Art<Texture2D>("Game1");
		final.game2 = Art<Texture2D>("Game2");
		final.game3 = Art<Texture2D>("Game3");
		final.game4 = Art<Texture2D>("Game4");
		final.skin = Skin();
	}

	static void BuildBars()
	{
		// Each slider drives its own EnergyBar, on an object named after its label.
		new GameObject("Sliders").AddComponent<MultiBarSliders>().bars = new[] { "Health", "Armour" }
			.Select(n => new MultiBarSliders.Bar { label = n, bar = new GameObject(n).AddComponent<EnergyBar>() }).ToArray();
	}
}
