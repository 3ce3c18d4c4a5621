/*
 * Shows one button on the level select grid. The manager hands it an index, solution counts and an
 * unlock. Each frame it recolours itself from those values and the palette, and shows a highlight
 * when the manager's selection equals its index. Clicking passes its index back to the manager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectButton : MonoBehaviour 
{
	public Image innerDot;
	public Image selection;
	public Text numberText;

	Button outerDot;
	int buttonIndex  = -1;

	LevelSelectManager manager;

	Color neutralColor;
	Color backgroundColor;
	Color completeColor;
	Color lockedColor;

	Palette palette;

	bool b_unlocked = false;

	int i_knownSolutions = 0;
	/// <summary>
	/// With these defaults, a target of 1 and no known solutions, the button counts as unsolved
	/// until SetIndex runs.
	/// </summary>
	int i_targetSolutions = 1;

	void Start ()
	{
		manager = GameObject.Find ("LevelSelectManager").GetComponent<LevelSelectManager>();
		outerDot = GetComponent<Button> ();

		ColorPalette ();
	}
	
	void Update ()
	{
		// When locked and not overridden by the manager's unlock-all, both dots are hidden and the
		// number is drawn faint. Once unlocked, no solutions shows a hollow ring, some solutions a
		// filled neutral dot, and reaching the target a dot in the complete colour.
		if (!b_unlocked && !manager.GetUnlockAll ())
		{
			outerDot.image.enabled = false;
			innerDot.gameObject.SetActive (false);
			selection.color = neutralColor;
			numberText.color = lockedColor;
		}
		else if (b_unlocked || manager.GetUnlockAll ())
		{
			if (i_knownSolutions == 0)
			{
				outerDot.image.enabled = true;
				outerDot.image.color = neutralColor;
				innerDot.gameObject.SetActive (true);
				innerDot.color = backgroundColor;
				selection.color = neutralColor;
				numberText.color = neutralColor;
			}
			else if (i_knownSolutions < i_targetSolutions)
			{
				outerDot.image.enabled = true;
				outerDot.image.color = neutralColor;
				innerDot.gameObject.SetActive (false);
				selection.color = neutralColor;
				numberText.color = backgroundColor;
			}
			else if (i_knownSolutions >= i_targetSolutions)
			{
				outerDot.image.enabled = true;
				outerDot.image.color = completeColor;
				innerDot.gameObject.SetActive (false);
				selection.color = completeColor;
				numberText.color = backgroundColor;
			}
		}

		Selection ();
	}

	void ColorPalette ()
	{
		completeColor = new Color (0.8f, 0.2f, 0.2f, 1f);
		backgroundColor = new Color (0.8f, 0.8f, 0.8f, 1f);
		neutralColor = new Color (0.5f, 0.5f, 0.5f, 1f);
		// Multiplying by (1, 1, 1, 0.3) keeps the RGB values and scales alpha to 30%, so an alpha
		// of 1 becomes 0.3.
		lockedColor = neutralColor * new Color (1, 1, 1, 0.3f);

		if (GameObject.Find ("Palette") != null) {
			Palette palette = GameObject.Find ("Palette").GetComponent<Palette>();

			backgroundColor = palette.BackgroundColor ();
			completeColor = palette.PositiveColor ();
			neutralColor = palette.NeutralColor ();
			lockedColor = palette.NeutralColor () * new Color (1, 1, 1, 0.3f);
		}
	}

	public void SetIndex (int newIndex, int known, int target)
	{
		buttonIndex = newIndex;
		i_knownSolutions = known;
		i_targetSolutions = target;

		// Lays buttons out in five columns, 120 units apart, starting at (20, -20): index 7 sits
		// in column 2, row 1, at (260, -140).
		float locationX = 20 + ((buttonIndex % 5) * 120);
		float locationY = -20 - ((buttonIndex / 5) * 120);

		transform.localPosition = new Vector3 (locationX, locationY, 0);
		transform.localScale = new Vector3 (1f, 1f, 1f);

		// The label and the object name are one-based, so index 0 shows as 1.
		numberText.text = (buttonIndex + 1).ToString ();

		gameObject.name = "Button " + (buttonIndex + 1).ToString ();
	}

	public void Unlock ()
	{
		b_unlocked = true;
	}

	public int GetIndex ()
	{
		return buttonIndex;
	}

	public void Selection ()
	{
		if (manager.GetSelection () == buttonIndex)
		{
			selection.enabled = true;
		}
		else
		{
			selection.enabled = false;
		}
	}

	public void SelectPuzzle ()
	{
		manager.SelectPuzzle (buttonIndex);
	}
}
