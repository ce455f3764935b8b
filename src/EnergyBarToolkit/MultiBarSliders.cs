/*
 * Draws a labelled 0 to 1 slider for each configured bar inside a fixed screen area, starting from
 * the bar's ValueF or 0 when no bar is assigned, and writes the slider value back only in play
 * mode.
 */
using UnityEngine;

namespace EnergyBarToolkit {
[ExecuteInEditMode]
public class MultiBarSliders : MonoBehaviour {
	[System.Serializable]
	public class Bar {
		public EnergyBar bar;
		public string label = "Edit Me!";
	}

	public Bar[] bars;
	public Rect area = new Rect( 10, 10, 140, 400 );

	void Start() {
	}

	void Update() {
	}

	void OnGUI() {
		if( bars == null ) return;

		GUILayout.BeginArea( area );

		foreach( Bar bar in bars )
		{
			GUILayout.Label( bar.label );

			float v = 0;

			if( bar.bar != null ) v = bar.bar.ValueF;

			v = GUILayout.HorizontalSlider( v,0.0f,1.0f );

			if (Application.isPlaying && bar.bar != null ) {
				bar.bar.ValueF = v;
			}
		}

		GUILayout.EndArea();
	}
}

}
