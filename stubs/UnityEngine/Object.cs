// Stand-in for the Unity engine's object model: objects, components, behaviours, game objects
// and transforms. Host.cs runs their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original, copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.transform.position = position;
			copy.transform.eulerAngles = rotation.eulerAngles;
			foreach (Component c in source.components.Skip(1))
				copy.Attach((Component)c.MemberwiseCopy());
			return copy;
		}

		public static void Destroy(Object o)
		{
			// Takes effect at once, unlike Unity, which destroys the object at the end of the
			// current frame.
			o.destroyed = true;
			if (o is Component c) c.gameObject.components.Remove(c);
			else if (o is GameObject g) { Host.live.Remove(g); g.components.ForEach(x => x.destroyed = true); }
		}

		public static T FindObjectOfType<T>() where T : Component =>
			Host.live.SelectMany(g => g.components).OfType<T>().FirstOrDefault();

		internal object MemberwiseCopy() => MemberwiseClone();
		public override string ToString() => name;
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string method, float time) => InvokeRepeating(method, time, -1);
		public void InvokeRepeating(string method, float time, float repeatRate) =>
			Host.invokes.Add(new Host.Call { target = this, method = method, due = Time.time + time, repeat = repeatRate });
		public void CancelInvoke(string method) => Host.invokes.RemoveAll(c => c.target == this && c.method == method);
		public void StartCoroutine(IEnumerator routine) => Host.Step(new Host.Call { target = this, routine = routine });
	}

	public class Transform : Component
	{
		/// <summary>
		/// These are fields here, so one axis can be set in place; in Unity they are properties
		/// that return copies. Forward here also ignores the tilt, unlike Unity.
		/// </summary>
		public Vector3 position;
		/// <summary>Yaw (y) and tilt (x) in degrees: the engine's rotation as the scripts use it.</summary>
		public Vector3 eulerAngles;
		public Vector3 forward => new Vector3(MathF.Sin(eulerAngles.y * MathF.PI / 180), 0, MathF.Cos(eulerAngles.y * MathF.PI / 180));
		public Vector3 right => new Vector3(forward.z, 0, -forward.x);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		public Transform transform => (Transform)components[0];

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Host.live.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			foreach (RequireComponent r in typeof(T).GetCustomAttributes<RequireComponent>(true))
				if (!components.Any(r.type.IsInstanceOfType)) Attach((Component)Activator.CreateInstance(r.type));
			return (T)Attach(new T());
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			c.name = name;
			c.started = false;
			components.Add(c);
			Host.pending.Add(c);
			// Unity calls Awake inside AddComponent; outside a frame this stub waits until the
			// next Host.Frame.
			if (Host.inFrame) Host.Awake(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.live.Where(g => g.tag == tag).ToArray();
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class ExecuteInEditMode : Attribute { }
}
