using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shows one screen of
/// the splash screens.
/// </summary>
public class SplashScreen : MonoBehaviour {

	private int i_frameCount;
	private int i_imageCount;

	public List<Sprite> images;
	public int 			speed = 4;
	public float 		f_startDelay = 0.5f;
	public float		f_endDelay = 1.0f;

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () {
	
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update ()
	{
		// Set every frame; images must hold at least one sprite.
		this.gameObject.GetComponent<Image> ().sprite = images [i_imageCount];

		if (f_startDelay > 0)
		{
			f_startDelay -= Time.deltaTime;
		}
		//Checks to see if at the end of the list.
		else if (i_imageCount < images.Count - 1) 
		{
			//Automatically increments every few frames.
			i_frameCount ++;
			// Advances by frames, not time: speed 4 moves on every 4th frame, and speed must be
			// positive.
			if(i_frameCount % speed == 0)
			{
				//Update the count.
				i_imageCount ++;
			}
		} else 
		{
			// The end delay only counts down once the last image is showing.
			f_endDelay -= Time.deltaTime;
			
			//Move to title screen if at the end.
			if(f_endDelay < 0)
			{
				Application.LoadLevel("Title");
			}

		}
		//Checks for skipping by pressing enter on keyboard.
		if (Input.GetKeyDown (KeyCode.Return)) 
		{
			Application.LoadLevel("Title");
		}

		//Checks for skipping by touch input.
		for (int i = 0; i < Input.touchCount; i ++) 
		{
			// Any new touch skips to the title, like Return.
			if (Input.GetTouch (i).phase == TouchPhase.Began) 
			{
				Application.LoadLevel("Title");
			}
		}
	}
}
