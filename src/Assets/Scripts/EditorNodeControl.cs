/*
 * Drives the editor's side panel for whatever object the editor manager reports as selected. Each
 * frame it shows or hides the panel, copies the object's position into the two text fields and
 * sets whether the mirror buttons can be used. Typed coordinates, the step buttons and the mirror
 * buttons all lead into MoveNewX, MoveNewY, ReflectLR or ReflectUD. These snap the target to a
 * half-unit grid and refuse it when it is out of bounds or already held by another dot; otherwise
 * they move the object or ask the manager to create a mirrored copy. A refusal flashes the
 * blocking dot and spawns a fail marker at the refused spot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EditorNodeControl : MonoBehaviour
{
	public EditorFailNode editorFailNode;
	public EditorManager editorManager;

	private GameObject node;
	private GameObject holder;
	private InputField xPosition;
	private InputField yPosition;
	private Button mirrorLR;
	private Button mirrorUD;

	/// <summary>
	/// Bit mask that limits every raycast in this class to layer 12 alone, so the occupancy checks
	/// ignore colliders on every other layer.
	/// </summary>
	private int proximityLayer = 1<<12;

	// Use this for initialization
	void Start()
	{
		// Caches the panel widgets by scene object name once. Update and every move method read
		// these fields, so the named objects must exist when the scene starts.
		if (GameObject.Find ("Holder"))
		{
			holder = GameObject.Find ("Holder");
		}

		if (GameObject.Find ("XPosition").GetComponent<InputField> ())
		{
			xPosition = GameObject.Find ("XPosition").GetComponent<InputField> ();
		}

		if (GameObject.Find ("YPosition").GetComponent<InputField> ())
		{
			yPosition = GameObject.Find ("YPosition").GetComponent<InputField> ();
		}

		if (GameObject.Find ("MirrorLR").GetComponent<Button> ())
		{
			mirrorLR = GameObject.Find ("MirrorLR").GetComponent<Button> ();
		}

		if (GameObject.Find ("MirrorUD").GetComponent<Button> ())
		{
			mirrorUD = GameObject.Find ("MirrorUD").GetComponent<Button> ();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// The selection is read again every frame, so the panel follows whatever the manager
		// selects without needing any callback.
		node = editorManager.GetSelection ();

		if (node == null)
		{
			holder.SetActive (false);
		}
		else
		{
			holder.SetActive (true);

			// A field is refreshed only while it is not focused, so a value the user is still
			// typing is not overwritten by the current position.
			if (!xPosition.isFocused)
			{
				xPosition.text = node.transform.position.x.ToString ();
			}

			if (!yPosition.isFocused)
			{
				yPosition.text = node.transform.position.y.ToString ();
			}

			// Mirror buttons are enabled for EditorNode objects and disabled for EditorPower ones.
			// Any other selected type leaves them in their previous state.
			if (node.GetComponent<EditorNode> ())
			{
				mirrorLR.interactable = true;
				mirrorUD.interactable = true;
			}
			else if (node.GetComponent<EditorPower> ())
			{
				mirrorLR.interactable = false;
				mirrorUD.interactable = false;
			}
		}
	}

	// Checks if the user has hit enter
	public void CheckSubmitX()
	{
		// Acts only on the frame Enter or keypad Enter is pressed. An empty field moves to 0, and
		// TryParse sets xValue to 0 when the text does not parse, so unreadable input also moves
		// the object to x = 0.
		if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter))
		{
			float xValue = 0;
			if (xPosition.text != string.Empty)
			{
				float.TryParse (xPosition.text, out xValue);
			}
			MoveNewX (xValue);
		}
		// Focus is cleared whether or not Enter was pressed, which also lets Update resume
		// refreshing the field.
		EventSystem.current.SetSelectedGameObject (null);
	}

	// Checks if the user has hit enter
	public void CheckSubmitY()
	{
		if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter))
		{
			float yValue = 0;
			if (yPosition.text != string.Empty)
			{
				float.TryParse (yPosition.text, out yValue);
			}
			MoveNewY (yValue);
		}
		EventSystem.current.SetSelectedGameObject (null);
	}

	// Moves to the left
	public void MoveLeft ()
	{
		// Steps are half a unit, matching the grid that MoveNewX snaps to.
		MoveNewX (node.transform.position.x - 0.5f);
	}

	// Moves to the right
	public void MoveRight ()
	{
		MoveNewX (node.transform.position.x + 0.5f);
	}

	// Moves to the specified value
	public void MoveNewX (float targetX)
	{
		// Snaps to the nearest half unit: 3.3 becomes 6.6, rounds to 7, and gives 3.5. Mathf.Round
		// sends exact halves to the even integer, so 1.25 gives 2.5, then 2, then 1.0.
		float newX = Mathf.Round (targetX * 2f) / 2f;
		float oldY = node.transform.position.y;

		// Targets beyond ±8 are refused: the object stays where it is and only a fail marker
		// appears at the refused spot.
		if (Mathf.Abs (newX) > 8)
		{
			Instantiate (editorFailNode, new Vector3 (newX, oldY, 0), Quaternion.identity);
		}
		else
		{
			// A zero-direction ray cast from z = -10 works as a point query and returns every
			// collider on the masked layer at the target.
			RaycastHit2D[] hit = Physics2D.RaycastAll (new Vector3(newX, oldY, -10), Vector2.zero, Mathf.Infinity, proximityLayer);

			// An empty result moves the object directly. A single hit that is the selected
			// object's own child also counts as free. Only x changes; y and z are kept.
			if (hit.Length == 0)
			{
				node.transform.position = new Vector3( newX, 
					node.transform.position.y, 
					node.transform.position.z);
			}
			else if(hit.Length == 1 && hit[0].transform.gameObject.transform.parent.gameObject == node)
			{
				node.transform.position = new Vector3( newX, 
					node.transform.position.y, 
					node.transform.position.z);
			}
			else
			{
				// Otherwise, the first hit that is a large dot of another node or power object
				// flashes through ClickedClose and a fail marker appears. The loop then stops and
				// the object does not move. Hits with other names are passed over.
				foreach (RaycastHit2D r in hit)
				{
					if (r.transform.gameObject.name == "EditorLargeDot")
					{
						if (r.transform.gameObject.transform.parent.gameObject != node)
						{
							EditorNode otherNode = r.transform.gameObject.transform.parent.GetComponent<EditorNode> ();
							otherNode.ClickedClose ();
							Instantiate (editorFailNode, new Vector3 (newX, oldY, 0), Quaternion.identity);
							break;
						}
					}

					if (r.transform.gameObject.name == "PowerLargeDot")
					{
						if (r.transform.gameObject.transform.parent.gameObject != node)
						{
							EditorPower otherNode = r.transform.gameObject.transform.parent.GetComponent<EditorPower> ();
							otherNode.ClickedClose ();
							Instantiate (editorFailNode, new Vector3 (newX, oldY, 0), Quaternion.identity);
							break;
						}
					}
				}
			}
		}
		// Rewrites the field from the actual position, so a refused value reverts on screen to
		// where the object still is.
		xPosition.text = node.transform.position.x.ToString ();
	}

	// Moves upwards
	public void MoveUp ()
	{
		MoveNewY (node.transform.position.y + 0.5f);
	}

	// Moves downards
	public void MoveDown ()
	{
		MoveNewY (node.transform.position.y - 0.5f);
	}

	// Moves to the specified value
	public void MoveNewY (float targetY)
	{
		// Uses the same half-unit snap and checks as MoveNewX, but on y, with the bound at ±4.5.
		float newY = Mathf.Round (targetY * 2f) / 2f;
		float oldX = node.transform.position.x;

		if (Mathf.Abs (newY) > 4.5)
		{
			Instantiate (editorFailNode, new Vector3 (oldX, newY, 0), Quaternion.identity);
		}
		else
		{
			RaycastHit2D[] hit = Physics2D.RaycastAll (new Vector3(oldX, newY, -10), Vector2.zero, Mathf.Infinity, proximityLayer);

			if (hit.Length == 0)
			{
				node.transform.position = new Vector3(node.transform.position.x, 
					newY, 
					node.transform.position.z);
			}
			else if(hit.Length == 1 && hit[0].transform.gameObject.transform.parent.gameObject == node)
			{
				node.transform.position = new Vector3(node.transform.position.x, 
					newY, 
					node.transform.position.z);
			}
			else
			{
				foreach (RaycastHit2D r in hit)
				{
					if (r.transform.gameObject.name == "EditorLargeDot")
					{
						if (r.transform.gameObject.transform.parent.gameObject != node)
						{
							EditorNode otherNode = r.transform.gameObject.transform.parent.GetComponent<EditorNode> ();
							otherNode.ClickedClose ();
							Instantiate (editorFailNode, new Vector3 (oldX, newY, 0), Quaternion.identity);
							break;
						}
					}

					if (r.transform.gameObject.name == "PowerLargeDot")
					{
						if (r.transform.gameObject.transform.parent.gameObject != node)
						{
							EditorPower otherNode = r.transform.gameObject.transform.parent.GetComponent<EditorPower> ();
							otherNode.ClickedClose ();
							Instantiate (editorFailNode, new Vector3 (oldX, newY, 0), Quaternion.identity);
							break;
						}
					}
				}
			}
		}
		yPosition.text = node.transform.position.y.ToString ();
	}

	// Reflects the current node across the vertical axis
	public void ReflectLR ()
	{
		// Point query at the mirror image across x = 0: a node at (3, 1.5) checks (-3, 1.5).
		// Raycast returns a single hit, so only that collider decides the outcome.
		RaycastHit2D hit = Physics2D.Raycast (new Vector3(-node.transform.position.x, node.transform.position.y, -10), Vector2.zero, Mathf.Infinity, proximityLayer);

		// A free mirror spot makes the manager create a new node there, and the original stays in
		// place.
		if (!hit)
		{
			editorManager.CreateNode (-node.transform.position.x, node.transform.position.y);
		}
		else
		{
			// An occupied spot flashes the blocking dot and shows a fail marker. A hit with any
			// other name does nothing.
			if (hit.transform.gameObject.name == "EditorLargeDot")
			{
				EditorNode otherNode = hit.transform.gameObject.transform.parent.GetComponent<EditorNode> ();
				otherNode.ClickedClose ();
				Instantiate (editorFailNode, new Vector3 (-node.transform.position.x, node.transform.position.y, 0), Quaternion.identity);
			}

			if (hit.transform.gameObject.name == "PowerLargeDot")
			{
				EditorPower otherNode = hit.transform.gameObject.transform.parent.GetComponent<EditorPower> ();
				otherNode.ClickedClose ();
				Instantiate (editorFailNode, new Vector3 (-node.transform.position.x, node.transform.position.y, 0), Quaternion.identity);
			}
		}
	}

	// Reflects the current node across the horizontal axis
	public void ReflectUD ()
	{
		// Works like ReflectLR but across y = 0: a node at (3, 1.5) checks, and may create, a node
		// at (3, -1.5).
		RaycastHit2D hit = Physics2D.Raycast (new Vector3(node.transform.position.x, -node.transform.position.y, -10), Vector2.zero, Mathf.Infinity, proximityLayer);

		if (!hit)
		{
			editorManager.CreateNode (node.transform.position.x, -node.transform.position.y);
		}
		else
		{
			if (hit.transform.gameObject.name == "EditorLargeDot")
			{
				EditorNode otherNode = hit.transform.gameObject.transform.parent.GetComponent<EditorNode> ();
				otherNode.ClickedClose ();
				Instantiate (editorFailNode, new Vector3 (node.transform.position.x, -node.transform.position.y, 0), Quaternion.identity);
			}

			if (hit.transform.gameObject.name == "PowerLargeDot")
			{
				EditorPower otherNode = hit.transform.gameObject.transform.parent.GetComponent<EditorPower> ();
				otherNode.ClickedClose ();
				Instantiate (editorFailNode, new Vector3 (node.transform.position.x, -node.transform.position.y, 0), Quaternion.identity);
			}
		}
	}
}
