// Stand-in for the Unity engine's player loop, scene list and device input, driven by the host
// program (example/) through the calls below, which the engine itself would make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Call
		{
			public MonoBehaviour target;
			public string method;
			public float due, repeat;
			public IEnumerator routine;
		}

		internal static readonly List<GameObject> live = new List<GameObject>();
		internal static readonly List<Component> pending = new List<Component>(), order = new List<Component>();
		internal static readonly List<Call> invokes = new List<Call>(), routines = new List<Call>();
		internal static bool inFrame, show;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The build's scene list, and the scene loaded now and the one asked for.</summary>
		public static string[] scenes = new string[0];
		public static string loadedScene, requestedScene;

		/// <summary>Keeps a GameObject out of the live scene, as a prefab that Instantiate copies.</summary>
		public static GameObject Prefab(GameObject g)
		{
			live.Remove(g);
			return g;
		}

		/// <summary>Unloads the scene: every live object goes, with its pending calls.</summary>
		public static void Clear(string scene)
		{
			live.ToList().ForEach(Object.Destroy);
			pending.Clear(); order.Clear(); invokes.Clear(); routines.Clear();
			loadedScene = scene;
			requestedScene = null;
		}

		public static void Click(float x, float y)
		{
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
			Input.mouseHeld = Input.mouseDown = true;
		}

		public static void Touch(float x, float y)
		{
			Vector2 at = new Vector2(x, Screen.height - y);
			if (Input.touchList.Count == 0)
				Input.touchList.Add(new Touch { position = at, phase = TouchPhase.Began });
			else
				Input.touchList[0] = new Touch { position = at, deltaPosition = at - Input.touchList[0].position, phase = TouchPhase.Moved };
		}

		public static void Lift()
		{
			if (Input.touchList.Count > 0)
				Input.touchList[0] = new Touch { position = Input.touchList[0].position, phase = TouchPhase.Ended };
		}

		public static void Key(string name) => Input.keys.Add(name);

		/// <summary>Runs one frame at 60 frames a second; with print, shows what it draws and where each object stands.</summary>
		public static void Frame(bool print = false)
		{
			show = print;
			inFrame = true;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			foreach (Component c in pending.Where(c => live.Contains(c.gameObject)).ToList())
				Awake(c);
			ForEachActive(c => !c.started, c => { c.started = true; Send(c, "Start"); });
			ForEachActive(c => c.started, c => Send(c, "Update"));
			foreach (Call call in invokes.Where(i => i.due <= Time.time).ToList())
			{
				if (call.repeat < 0) invokes.Remove(call);
				call.due += call.repeat;
				if (call.target) Send(call.target, call.method);
			}
			foreach (Call call in routines.Where(r => r.due <= Time.time).ToList())
				Step(call);
			ForEachActive(c => c.started, c => { GUI.Reset(); Send(c, "OnGUI"); });
			if (print)
				foreach (GameObject g in live)
					Console.WriteLine($"  object {g.name} at {g.transform.position} rotation {g.transform.eulerAngles}");
			Input.EndFrame();
			inFrame = show = false;
		}

		internal static void Awake(Component c)
		{
			pending.Remove(c);
			order.Add(c);
			Send(c, "Awake");
		}

		static void ForEachActive(Func<Component, bool> when, Action<Component> act)
		{
			for (int i = 0; i < order.Count; i++)
			{
				Component c = order[i];
				if (c && (!(c is Behaviour b) || b.enabled) && when(c)) act(c);
			}
		}

		internal static void Step(Call call)
		{
			routines.Remove(call);
			if (!call.target || !call.routine.MoveNext()) return;
			call.due = Time.time + (call.routine.Current is WaitForSeconds w ? w.seconds : 0);
			routines.Add(call);
		}

		/// <summary>Calls a script's message, private or not, by name, as the engine does.</summary>
		static void Send(Component target, string name)
		{
			Type type = target.GetType();
			if (!messages.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[(type, name)] = m;
			}
			m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
