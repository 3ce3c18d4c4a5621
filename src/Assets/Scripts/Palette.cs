/*
 * Holds the game's four colours on an object that survives scene loads. After each load, it sets
 * the camera named "Main Camera" to the background colour.
 */
using UnityEngine;

public class Palette : MonoBehaviour {

	public Color backgroundColor;
	public Color neutralColor;
	public Color positiveColor;
	public Color negativeColor;

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad (transform.gameObject);
	}
	
	void OnLevelWasLoaded () {
		Camera cameraTemp = GameObject.Find ("Main Camera").GetComponent<Camera> ();
		if (cameraTemp != null)
		{
			cameraTemp.backgroundColor = BackgroundColor ();
		}
	}
	
	public Color BackgroundColor () {
		return this.backgroundColor;
	}
	
	public Color NeutralColor () {
		return this.neutralColor;
	}
	
	public Color PositiveColor () {
		return this.positiveColor;
	}
	
	public Color NegativeColor () {
		return this.negativeColor;
	}
}
