// Stand-in for the Facebook SDK's platform layer: the interface FB calls, the factory of the
// SDK's own components, and the iOS native bridge, which here prints each call it receives.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook
{
	public interface IFacebook
	{
		void ActivateApp();
		void AppEventsLogEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters);
	}

	public enum IfNotExist { AddNew, ReturnNull }

	public static class FBComponentFactory
	{
		static GameObject sdkObject;

		public static T GetComponent<T>(IfNotExist ifNotExist) where T : MonoBehaviour, new()
		{
			if (!sdkObject) sdkObject = new GameObject("UnityFacebookSDKPlugin");
			T component = sdkObject.GetComponent<T>();
			return component == null && ifNotExist == IfNotExist.AddNew ? sdkObject.AddComponent<T>() : component;
		}
	}

	public class IOSFacebook : MonoBehaviour, IFacebook
	{
		public void ActivateApp() => Debug.Log("IOSFacebook: ActivateApp");

		public void AppEventsLogEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters) =>
			Debug.Log($"IOSFacebook: LogEvent {logEvent} {valueToSum} " +
				string.Join(", ", (parameters ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)));
	}
}
