/*
 * Colours a dot by the Power component on its parent. A powered parent shows the positive colour
 * at a larger scale. If the puzzle is validated but the parent is unpowered, the dot pulses
 * between neutral and positive, with the text shown when PuzzleManager reports a new solution.
 * Otherwise the dot rests in neutral.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerDot : MonoBehaviour {
	
	private Power parentNode;
	private Color neutralColor;
	private Color poweredColor;
	private float f_selectTime;
	private PuzzleManager manager;
	public Text newText;

	// Use this for initialization
	void Start () {
		manager = GameObject.Find ("PuzzleManager").GetComponent <PuzzleManager>();
		ColorPalette ();
		parentNode = GetComponentInParent <Power> ();
	}
	
	// Update is called once per frame
	void Update () {
		SpriteRenderer visual = GetComponent <SpriteRenderer> ();
		
		if (parentNode.GetPowered ())
		{			
			this.transform.localScale = new Vector3(0.35f,0.35f,0.35f);
			visual.color = poweredColor;
			newText.color = neutralColor;
			newText.enabled = false;
		}
		else if (manager.Validated ())
		{
			// Zero marks the pulse as not started. The final branch resets it, so each new
			// validation restarts the pulse from its midpoint.
			if (f_selectTime == 0)
			{
				f_selectTime = Time.time;
			}
			// newValue swings between 0 and 1 at 5 radians per second, about 1.26 seconds per
			// cycle. At the start, sin(0) = 0 gives 0.5, halfway between the colours.
			float newValue = 0.5f * (1 + Mathf.Sin ((Time.time - f_selectTime)*5));
			Color deltaColor = poweredColor - neutralColor;
			visual.color = neutralColor + newValue*deltaColor;
			this.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
			newText.color = neutralColor + newValue*deltaColor;
			newText.enabled = manager.NewSolution ();
		}
		else
		{
			this.f_selectTime = 0f;
			this.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
			visual.color = neutralColor;
			newText.color = neutralColor;
			newText.enabled = false;
		}
	}
	
	private void ColorPalette () {
		// These defaults stay in use when no object named "Palette" exists.
		poweredColor = new Color (0.2f,0.8f,0.2f,1);
		neutralColor = new Color (0.5f,0.5f,0.5f,1);
		
		if (GameObject.Find ("Palette") != null)
		{
			Palette colorPalette = GameObject.Find ("Palette").GetComponent <Palette> ();
			poweredColor = colorPalette.PositiveColor ();
			neutralColor = colorPalette.NeutralColor ();
		}
	}
}
