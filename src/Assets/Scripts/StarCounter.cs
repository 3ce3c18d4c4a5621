using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Handles the enabling
/// and disabling of stars.
/// </summary>
public class StarCounter : MonoBehaviour {

	/// <summary>
	/// List of star images.
	/// </summary>
	public List< Image > 	stars;

	/// <summary>
	/// The full sprite.
	/// </summary>
	public Sprite			fullSprite;

	/// <summary>
	/// The empty sprite.
	/// </summary>
	public Sprite			emptySprite;

	/// <summary>
	/// The current counter text.
	/// </summary>
	public Text 			currentCounter;

	//Color palette colors.
	Color completeColor;
	Color incompleteColor;
	Color gameOverColor;

	/// <summary>
	/// The target number on stars to light.
	/// </summary>
	private int 			target;

	/// <summary>
	/// The current number
	/// of stars to light.
	/// </summary>
	private int				current;

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () 
	{
		// Colors are only assigned here, so NumberSet calls made before Start use unassigned
		// colors.
		ColorPalette ();
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () 
	{

	}

	/// <summary>
	/// Sets the target.
	/// </summary>
	/// <param name="newTarget">New target.</param>
	public void SetTarget (int newTarget)
	{
		target = newTarget;
		// Either setter redraws everything, so the order of SetCurrent and SetTarget does not
		// matter.
		NumberSet ();
	}

	/// <summary>
	/// Sets the current.
	/// </summary>
	/// <param name="newCurrent">New current.</param>
	public void SetCurrent (int newCurrent) 
	{
		current = newCurrent;
		NumberSet ();
	}

	/// <summary>
	/// Numbers set.
	/// </summary>
	void NumberSet ()
	{
		//Turns on the correct number of stars.
		for(int i = 0; i < stars.Count; i ++)
		{
			//Centers the stars on screen.
			gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2((-50 * (target - 1)), gameObject.GetComponent<RectTransform>().anchoredPosition.y);
			
			//Checks to see if star should be active.
			if(i > target - 1)
			{
				// Stars past the target are hidden; e.g. target 3 keeps indices 0 to 2. The row is
				// shifted 50 to the left for each star beyond the first, so target 3 sits at x =
				// -100.
				stars[i].enabled = false;
			} else
			{
				stars[i].enabled = true;

				//Sets the star sprite to full or empty
				//based on the current count.
				if(i > current - 1)
				{
					// Stars from index current up to the target show empty; e.g. current 1 with
					// target 3 gives one full star and two empty ones.
					stars[i].sprite = emptySprite;
				} else 
				{
					stars[i].sprite = fullSprite;
				}

				//Colors the stars by completion on the
				//level select scene.
				if(Application.loadedLevelName == "LevelSelect")
				{
					// On level select, stars are colored complete only when current meets the
					// target; elsewhere they use the game over color.
					if(current >= target)
					{
						stars[i].color = completeColor;
					} else
					{
						stars[i].color = incompleteColor;
					}
				} else
				{
					stars[i].color = gameOverColor;
				}
			}
		}
		
		//Moves the current counter so that
		//it is right of the furthest right
		//star as well as updates to 
		//the correct text.
		currentCounter.transform.localPosition = new Vector3(100 + (100 * (target - 1)), currentCounter.transform.localPosition.y);
		// Placed 100 per star, so target 3 gives x = 300; current 5 with target 3 shows "(+2)".
		currentCounter.text = "(+" + (current - target) + ")";
		
		//Displays (+X) only if solution count is greater 
		//than the target count.
		if (current > target) 
		{
			// The text is set every time but only shown above the target.
			currentCounter.enabled = true;
		} else 
		{
			currentCounter.enabled = false;
		}
	}

	/// <summary>
	/// Colors the palette.
	/// </summary>
	void ColorPalette ()
	{
		//Default colors.
		completeColor = new Color (0.8f, 0.2f, 0.2f, 1);
		incompleteColor = new Color (0.8f, 0.8f, 0.8f, 1);
		gameOverColor = new Color (0.8f, 0.8f, 0.8f, 1);
		
		//Grabs palette colors.
		if (GameObject.Find ("Palette") != null) 
		{
			// Palette colors override the defaults only when a Palette object exists in the scene.
			Palette palette = GameObject.Find ("Palette").GetComponent<Palette> ();
			incompleteColor = palette.NeutralColor ();
			completeColor = palette.PositiveColor ();
			gameOverColor = palette.BackgroundColor ();
		}
	}
}
