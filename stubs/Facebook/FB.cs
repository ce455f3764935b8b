// Stand-in for the Facebook SDK's FB class: Init loads the platform implementation through the
// project's loader, and FB then hands activation and logged events to it.
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public static class FB
{
	static IFacebook facebook;
	static Action onInitComplete;

	public static bool IsInitialized { get; private set; }

	public static void Init(Action onInitComplete)
	{
		FB.onInitComplete = onInitComplete;
		FBComponentFactory.GetComponent<IOSFacebookLoader>(IfNotExist.AddNew);
	}

	public static void ActivateApp() => Send("ActivateApp", f => f.ActivateApp());

	static void Send(string call, Action<IFacebook> act)
	{
		if (facebook == null) Debug.Log($"Facebook not initialized: {call} not sent");
		else act(facebook);
	}

	public static class AppEvents
	{
		public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
			Send("event " + logEvent, f => f.AppEventsLogEvent(logEvent, valueToSum, parameters));
	}

	/// <summary>A platform loader: on its Start it hands its implementation to FB and completes Init.</summary>
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }

		void Start()
		{
			facebook = fb;
			IsInitialized = true;
			onInitComplete?.Invoke();
			Destroy(this);
		}
	}
}
