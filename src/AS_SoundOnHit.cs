/*
 * Plays a random clip from Sounds when the object starts, then each frame matches the source's
 * pitch to the game's time scale.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AS_SoundOnHit : MonoBehaviour {

	AudioSource audiosource;
	public AudioClip[] Sounds;

	void Start () {
		audiosource = GetComponent<AudioSource>();
		if (audiosource != null && Sounds != null && Sounds.Length > 0) {
			// The integer form of Random.Range excludes its upper bound, so values 0 to 2 give a
			// one-in-three chance of playing.
			int ran = Random.Range(0, 3);
			if (ran == 0 && !audiosource.isPlaying) {
				audiosource.clip = Sounds[Random.Range (0, Sounds.Length)];
				audiosource.Play();
			}
		}
	}
	
	void Update () {
		if (audiosource != null && Sounds != null && Sounds.Length > 0) {
			
			audiosource.pitch = Time.timeScale;
			// Floored at 0.5 so slow motion or a paused game still leaves the sound audible.
			if (audiosource.pitch < 0.5f) audiosource.pitch = 0.5f;
		}
	}
}
