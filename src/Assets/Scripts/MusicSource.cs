/*
 * Keeps the attached AudioSource playing while musicOn is true, restarting it on any frame it has
 * stopped, and calls Stop every frame while false.
 */
using UnityEngine;

public class MusicSource : MonoBehaviour {
	
	AudioSource musicSource;
	private bool musicOn = true;

	// Use this for initialization
	void Start () {
		musicSource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (musicSource != null) {			
			if (musicOn && !musicSource.isPlaying) {
				musicSource.Play ();
			}
			if (!musicOn) {
				musicSource.Stop ();
			}
		}
	}
	
	public bool isMusicOn () {
		return musicOn;
	}
	
	public void setMusicOn (bool music) {
		this.musicOn = music;
	}
}
