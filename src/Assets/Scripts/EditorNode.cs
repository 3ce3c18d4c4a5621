/*
 * Draws one editor node and keeps its NodeData current. Each frame it looks up its index in
 * EditorManager's node list and stops early if the node is no longer listed. It then renames
 * itself by that index, colours its dots and runs the proximity-flash timer. Finally it copies its
 * position and connection count into data, which EditorManager.Save reads.
 */
using UnityEngine;

public class EditorNode : MonoBehaviour {
	public GameObject largeDot,
					  smallDot,
					  selection;
	public UnityEngine.UI.Text number;
	
	private int i_nodeID;
	private EditorManager editorManager;
	private Color highlightColor,
				  neutralColor,
				  selectedColor;

	private float f_clickedClose;

	public NodeData data = new NodeData ();

	void Start() {
		ColorPalette ();
		editorManager = GameObject.Find ("EditorManager").GetComponent<EditorManager> ();
	}

	void Update() {
		// Re-read every frame because removing an earlier node shifts this index down.
		i_nodeID = editorManager.NodeListFind (gameObject);
		if (i_nodeID < 0) {
			return;
		}
		name = "EditorNode " + i_nodeID;
		largeDot.GetComponent<SpriteRenderer> ().color = highlightColor;
		selection.GetComponent<SpriteRenderer> ().color = selectedColor;
		Selection ();
		// ClickedClose shows the large dot for 0.3 s; this timer counts down and hides the dot
		// once it drops below zero.
		if (f_clickedClose > 0) {
			f_clickedClose -= Time.deltaTime;
			largeDot.GetComponent<SpriteRenderer>().enabled = true;
		}
		if (f_clickedClose < 0) {
			f_clickedClose = 0;
			largeDot.GetComponent<SpriteRenderer>().enabled = false;
		}
		SetData ();
		number.text = data.GetConnections().ToString ();
	}

	private void ColorPalette() {
		highlightColor = new Color (0.8f, 0.2f, 0.2f, 0.25f);
		selectedColor = new Color (0.2f, 0.8f, 0.2f, 1f);
		neutralColor = new Color (0.5f, 0.5f, 0.5f, 1f);
		// The defaults are replaced by a Palette object's colours when one exists in the scene;
		// the highlight keeps alpha 0.25.
		if (GameObject.Find ("Palette") != null) {
			Palette colorPalette = GameObject.Find ("Palette").GetComponent<Palette>();
			highlightColor = colorPalette.NegativeColor();
			highlightColor.a = 0.25f;
			selectedColor = colorPalette.PositiveColor();
			neutralColor = colorPalette.NeutralColor();		
		}
	}

	public void Selection() {
		if (editorManager.GetSelection() == gameObject) {
			smallDot.GetComponent<SpriteRenderer> ().color = selectedColor;
		} else {
			smallDot.GetComponent<SpriteRenderer> ().color = neutralColor;
		}
	}

	public void ClickedClose() {
		largeDot.GetComponent<SpriteRenderer>().enabled = true;
		f_clickedClose = 0.3f;
	}

	public void SetData() {
		data.xPos = transform.position.x;
		data.yPos = transform.position.y;
		// Uses the index cached by Update earlier in the same frame.
		data.i_connections = editorManager.CountConnections (i_nodeID);
	}

	public NodeData GetData() {
		return data;
	}

	public int GetID() {
		return i_nodeID;
	}
}
