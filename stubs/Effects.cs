// Stand-ins for EnergyBar Toolkit's bar and the camera's blur image effect.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	/// <summary>The bar's fill, from 0 to 1.</summary>
	public float ValueF;

	void OnGUI() => GUI.Label(new Rect(Screen.width - 210, 10, 200, 20), $"{name} {ValueF:0.00}");
}

public class BlurEffect : MonoBehaviour
{
	void OnGUI() => GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "blurred");
}
