using UnityEngine;

/// <summary>
/// Manages SFX throughout
/// the game.
/// </summary>
public class SFXManager : MonoBehaviour {

	private bool b_playSound;

	/// <summary>
	/// The SFX that plays when clicking
	/// and button or node.
	/// </summary>
	public AudioClip clickSFX;

	/// <summary>
	/// The SFX that plays when 
	/// completing a puzzle.
	/// </summary>
	public AudioClip completeSFX;

	public AudioManager audioManager;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		// Kept across scene loads, so the name lookups in other scenes can find it.
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		// Cached once per frame for PlayComplete; PlayClick asks the audio manager directly.
		b_playSound = audioManager.GetSound ();
	}

	/// <summary>
	/// Plays the click SFX.
	/// </summary>
	public void PlayClick ()
	{
		// The clip is assigned even when sound is off.
		GetComponent<AudioSource> ().clip = clickSFX;
		if (audioManager.GetSound ()) 
		{
			GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Plays the complete SFX.
	/// </summary>
	public void PlayComplete ()
	{
		GetComponent<AudioSource> ().clip = completeSFX;
		if (b_playSound)
		{
				GetComponent<AudioSource>().Play();
		}
	}
}
