using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Editor-side power node. Its ID, name, colours and saved data are all re-derived every frame.
/// </summary>
public class EditorPower : MonoBehaviour
{
	// The two circles
	public GameObject largeDot;
	public GameObject smallDot;

	public GameObject selection;

	private int i_nodeID;
	private EditorManager editorManager; // The editor manager

	// The three animation colors
	private Color highlightColor;
	private Color neutralColor;
	private Color selectedColor;

	// How long the big blinky dot is still shown
	private float f_clickedClose = 0;

	public NodeData data = new NodeData();

	void Start ()
	{
		ColorPalette ();

		editorManager = GameObject.Find ("EditorManager").GetComponent<EditorManager> ();
	}

	void Update ()
	{
		// The ID is this object's index in the manager's list. It is re-read each frame so it
		// follows removals, and the name follows the ID.
		i_nodeID = editorManager.NodeListFind (this.gameObject);

		gameObject.name = "EditorPower " + i_nodeID;

		// Changes the color
		largeDot.GetComponent<SpriteRenderer> ().color = highlightColor;
		selection.GetComponent<SpriteRenderer> ().color = selectedColor;

		Selection ();

		// Turns the big circle on and off
		if (f_clickedClose > 0)
		{
			// ClickedClose starts a 0.3 s blink. Once the timer drops below zero it is clamped to
			// 0 and the large dot is hidden. A timer of exactly 0 changes nothing.
			f_clickedClose -= Time.deltaTime;
			largeDot.GetComponent<SpriteRenderer> ().enabled = true;
		}
		if (f_clickedClose < 0)
		{
			f_clickedClose = 0;
			largeDot.GetComponent<SpriteRenderer> ().enabled = false;
		}

		SetData ();
	}

	void ColorPalette ()
	{
		highlightColor = new Color(0.8f, 0.2f, 0.2f, 0.25f);
		selectedColor = new Color (0.2f, 0.8f, 0.2f, 1f);
		neutralColor = new Color (0.5f, 0.5f, 0.5f, 1f);

		if (GameObject.Find ("Palette") != null) {
			Palette palette = GameObject.Find ("Palette").GetComponent<Palette>();
	
			highlightColor = palette.NegativeColor ();
			// Alpha is forced to 0.25 so the highlight stays translucent whatever the palette
			// supplies.
			highlightColor.a = 0.25f;
			selectedColor = palette.PositiveColor ();
			neutralColor = palette.NeutralColor ();
		}
	}

	// Sorts out the selection colors
	public void Selection ()
	{
		// Is this node the same as the one selected in the current editorManager?
		if (editorManager.GetSelection () == this.gameObject)
		{
			smallDot.GetComponent<SpriteRenderer> ().color = selectedColor;
		}
		else
		{
			smallDot.GetComponent<SpriteRenderer> ().color = neutralColor;
		}
	}

	// Called when close to another node
	public void ClickedClose ()
	{
		largeDot.GetComponent<SpriteRenderer> ().enabled = true;
		f_clickedClose = 0.3f;
	}

	// Called every frame
	public void SetData ()
	{
		data.xPos = this.transform.position.x;
		data.yPos = this.transform.position.y;

		data.i_connections = editorManager.CountConnections (i_nodeID);
	}

	// Returns that data
	public NodeData GetData ()
	{
		return data;
	}

	public int GetID ()
	{
		return i_nodeID;
	}
}
