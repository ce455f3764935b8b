// Stand-in for the Unity engine's value types, time, screen, application, input, saved
// preferences, audio and assets: only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public override string ToString() => $"({x:0.##}, {y:0.##})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	/// <summary>A rotation, kept as the Euler angles that the scripts turn by.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center => new Vector2(x + width / 2, y + height / 2);
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		public override string ToString() => $"({x:0},{y:0},{width:0},{height:0})";
	}

	public static class Random
	{
		public static System.Random generator = new System.Random();
		public static int Range(int min, int max) => generator.Next(min, max);
		/// <summary>
		/// Draws one of 1,000,001 evenly spaced values from min to max inclusive, unlike Unity,
		/// which returns a continuous float in that range.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * generator.Next(1000001) / 1000000f;
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen
	{
		public static int width, height, sleepTimeout;
		public static bool lockCursor;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static bool isPlaying => true;
		public static int loadedLevel => Array.IndexOf(Host.scenes, Host.loadedScene);
		public static void LoadLevel(string name) => Host.requestedScene = name;
		public static void LoadLevel(int index) => LoadLevel(Host.scenes[index]);
		/// <summary>
		/// Only prints the address, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("Opens " + url);
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<string> keys = new HashSet<string>();
		internal static readonly List<Touch> touchList = new List<Touch>();
		internal static bool mouseDown, mouseHeld;
		public static Vector3 mousePosition;
		public static Touch[] touches => touchList.ToArray();
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key.ToString());
		public static bool GetButton(string button) => keys.Contains(button);
		/// <summary>
		/// Ignores which button is asked for and reports one shared held flag, unlike Unity, which
		/// tracks each mouse button separately.
		/// </summary>
		public static bool GetMouseButton(int button) => mouseHeld;

		internal static void EndFrame()
		{
			keys.Clear();
			mouseDown = mouseHeld = false;
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touchList.Count; i++)
				touchList[i] = new Touch { fingerId = touchList[i].fingerId, position = touchList[i].position, phase = TouchPhase.Stationary };
		}
	}

	/// <summary>A string store that Save writes to the file named by PLAYERPREFS_FILE (playerprefs.txt by default).</summary>
	public static class PlayerPrefs
	{
		static string loadedFrom;
		static Dictionary<string, string> store;
		static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

		static Dictionary<string, string> Store
		{
			get
			{
				if (loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					store = File.Exists(loadedFrom)
						? File.ReadAllLines(loadedFrom).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
						: new Dictionary<string, string>();
				}
				return store;
			}
		}

		public static string GetString(string key) => Store.TryGetValue(key, out string v) ? v : "";
		public static void SetString(string key, string value) => Store[key] = value;
		public static bool HasKey(string key) => Store.ContainsKey(key);
		public static void Save() => File.WriteAllLines(FilePath, Store.Select(p => p.Key + "\t" + p.Value));
	}

	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Material : Object { }
	public class AnimationClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = clip;
			Debug.Log($"{name} plays {clip}");
		}

		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip, float volume) => Debug.Log($"{name} plays {clip}");
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = clip;
			Debug.Log($"{name} plays {clip}");
		}
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	/// <summary>
	/// Load ignores the requested type and never gives null, unlike Unity, which returns null when
	/// no asset exists at the path.
	/// </summary>
	public static class Resources
	{
		/// <summary>There is no art: a blank placeholder named by its path.</summary>
		public static Object Load(string path, Type type) => new Texture2D { name = path };
	}

	public enum AndroidActivityIndicatorStyle { Large }

	public static class Handheld
	{
		/// <summary>
		/// Both methods do nothing, unlike Unity, which sets and shows the activity indicator on
		/// handheld devices.
		/// </summary>
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
