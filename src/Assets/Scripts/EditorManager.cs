/*
 * Runs the puzzle editor scene: mouse clicks place nodes on a half-unit grid, select them, link
 * them and delete them. The resulting graph is saved through GameManager. nodeList holds the node
 * objects, and solution is a parallel adjacency list: solution[i] lists the nodeList indices
 * joined to node i, and each edge appears in both endpoints' lists. Index 0 holds the power node,
 * which NewPuzzle and LoadPuzzle create first, and Validation walks the graph from it. Each edge
 * also has one EditorLine in lines, keyed by its lower-index node as source.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EditorManager : MonoBehaviour {
	private GameManager manager;
	public EditorNode editorNode;
	public EditorPower editorPower;
	public EditorFailNode editorFailNode;
	public EditorLine editorLine;
	public Text puzzleNumber;
	public Text puzzleID;
	public Button saveButton;
	public InputField targetNumber;

	private GameObject selection;
	private Puzzle currentPuzzle;

	/// <summary>
	/// Single-bit masks passed to Physics2D raycasts: nodeLayer finds node dots, and proximityLayer
	/// finds the larger area drawn around a node or power node.
	/// </summary>
	private int nodeLayer = 2048;
	private int proximityLayer = 4096;
	private List<GameObject> nodeList = new List<GameObject> ();
	/// <summary>
	/// Kept the same length as nodeList; entry i must be added or removed together with
	/// nodeList[i].
	/// </summary>
	private List<List<int>> solution = new List<List<int>> ();
	private List<EditorLine> lines = new List<EditorLine>();

	void Start() {
		manager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		// A negative editor index means a new puzzle; otherwise the stored puzzle is rebuilt,
		// nodes first, because LoadSolution looks nodes up by index.
		if (manager.GetEditorIndex () < 0) {
			NewPuzzle ();
		} else {
			LoadPuzzle ();
			LoadSolution ();
		}
	}

	void Update() {
		if (Camera.main.ScreenToWorldPoint (new Vector2 (Input.mousePosition.x, Input.mousePosition.y)).x < 9) {
			if (Input.GetMouseButtonDown (0)) {
				LeftClick ();
			}
			if (Input.GetMouseButtonDown (1)) {
				RemoveNode (Camera.main.ScreenToWorldPoint (new Vector2 (Input.mousePosition.x, Input.mousePosition.y)).x, Camera.main.ScreenToWorldPoint (new Vector2 (Input.mousePosition.x, Input.mousePosition.y)).y);
			}
			if (Input.GetMouseButtonDown (2)) {
				float xPos = Camera.main.ScreenToWorldPoint (new Vector2 (Input.mousePosition.x, Input.mousePosition.y)).x;
				float yPos = Camera.main.ScreenToWorldPoint (new Vector2 (Input.mousePosition.x, Input.mousePosition.y)).y;
				// MiddleClick links from the selected node, so it is only reached while something
				// is selected.
				if (selection) {
					MiddleClick (xPos, yPos);
				}
			}
		}
		// Re-evaluated every frame, so saving is possible only while every node is reachable from
		// the power node.
		saveButton.interactable = Validation ();
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel ("PuzzleData");
		}
	}

	public void LeftClick() {
		float XPos = Camera.main.ScreenToWorldPoint (new Vector2 (Input.mousePosition.x, Input.mousePosition.y)).x;
		float YPos = Camera.main.ScreenToWorldPoint (new Vector2 (Input.mousePosition.x, Input.mousePosition.y)).y;
		// Snaps to the nearest 0.5: x 3.27 gives Round(6.54) = 7, then 3.5.
		float roundX = Mathf.Round (XPos * 2) / 2;
		float roundY = Mathf.Round (YPos * 2) / 2;
		// A raycast with zero direction works as a point test at the snapped position.
		RaycastHit2D ray = Physics2D.Raycast (new Vector3 (roundX, roundY, -10), Vector2.zero, Mathf.Infinity, nodeLayer);

		// Cases in order: a click on a node selects it; any other click while something is
		// selected only clears the selection; outside the bounds |x| 8 and |y| 4.5 a fail marker
		// is spawned; otherwise a node is placed, unless the spot lies in a neighbour's proximity
		// area, in which case that neighbour flashes and a fail marker appears.
		if (ray) {
			SelectNode (ray.transform.gameObject.transform.parent.gameObject);
		} else if (selection != null) {
			SelectNode (null);
		} else if (Mathf.Abs (roundX) > 8 || Mathf.Abs (roundY) > 4.5f) {
			Instantiate (editorFailNode, new Vector3 (roundX, roundY, 0), Quaternion.identity);
		} else {
			RaycastHit2D rayProximity = Physics2D.Raycast (new Vector3 (roundX, roundY, -10), Vector2.zero, Mathf.Infinity, proximityLayer);
			if (!rayProximity) {
				CreateNode (roundX, roundY);
			} else {
				if (rayProximity.transform.gameObject.name == "EditorLargeDot") {
					EditorNode nearbyNode = rayProximity.transform.gameObject.transform.parent.GetComponent<EditorNode> ();
					nearbyNode.ClickedClose ();
					Instantiate (editorFailNode, new Vector3 (roundX, roundY, 0), Quaternion.identity);
				}
				if (rayProximity.transform.gameObject.name == "PowerLargeDot") {
					EditorPower nearbyPower = rayProximity.transform.gameObject.transform.parent.GetComponent<EditorPower> ();
					nearbyPower.ClickedClose ();
					Instantiate (editorFailNode, new Vector3 (roundX, roundY, 0), Quaternion.identity);
				}
			}
		}
	}

	public void CreateNode(float XPos, float YPos) {
		EditorNode newNode = Instantiate (editorNode, new Vector3 (XPos, YPos, 0), Quaternion.identity);
		nodeList.Add (newNode.gameObject);
		solution.Add (new List<int> ());
	}

	public void CreatePower(float XPos, float YPos) {
		EditorPower newPower = Instantiate (editorPower, new Vector3 (XPos, YPos, 0), Quaternion.identity);
		nodeList.Add (newPower.gameObject);
		solution.Add (new List<int> ());
	}

	public void SelectNode(GameObject clickedNode) {
		selection = clickedNode;
	}

	public void RemoveNode(float XPos, float YPos) {
		RaycastHit2D ray = Physics2D.Raycast (new Vector3 (XPos, YPos, -10), Vector2.zero, Mathf.Infinity, nodeLayer);
		// Only hits on a child named "EditorDot" whose parent carries an EditorNode component are
		// removed.
		if (ray && ray.transform.gameObject.name == "EditorDot") {
			GameObject removedNode = ray.transform.gameObject.transform.parent.gameObject;
			if (removedNode.GetComponent<EditorNode> ()) {
				if (selection == removedNode) {
					selection = null;
				}
				int nodeIndex = nodeList.IndexOf (removedNode);
				// Connections are dropped while nodeList and solution still use the old indices,
				// because RemoveConnection and RemoveLine look nodes up by index.
				RemoveAllConnections (removedNode);
				solution.RemoveAt(nodeIndex);
				foreach (List<int> IDList in solution) {
					for (int j = 0; j < IDList.Count; ) {
						if (IDList[j] == nodeIndex) {
							IDList.Remove(IDList[j]);
						} else {
							j++;
						}
					}
					// Higher indices shift down by one to match nodeList after the removal:
					// removing index 2 turns a stored 5 into 4 and leaves 1 unchanged.
					for (int j = 0; j < IDList.Count; j++) {
						if (IDList[j] > nodeIndex) {
							IDList[j] = IDList[j] - 1;
						}
					}
				}
				nodeList.Remove (removedNode);
				Destroy (removedNode);
			}
		}
	}

	public void MiddleClick(float XPos, float YPos) {
		RaycastHit2D ray = Physics2D.Raycast (new Vector3 (XPos, YPos, -10), Vector2.zero, Mathf.Infinity, nodeLayer);
		if (ray) {
			GameObject clickedNode = ray.transform.gameObject.transform.parent.gameObject;
			// Middle-clicking the selected node itself does nothing; any other node toggles the
			// edge, removing it if present and creating it if not.
			if (clickedNode != selection) {
				int selectionIndex = nodeList.IndexOf (selection);
				int targetID = nodeList.IndexOf (clickedNode);
				if (solution [selectionIndex].Exists (i => i == targetID)) {
					RemoveConnection(clickedNode);
				} else {
					CreateConnection (clickedNode);
				}
			}

		}
	}

	public void CreateConnection(GameObject target) {
		// Turned off so the linecast does not report the selection's own collider first. It is
		// restored right after because the setting is global for Physics2D queries.
		Physics2D.queriesStartInColliders = false;
		RaycastHit2D ray = Physics2D.Linecast (selection.transform.position, target.transform.position, nodeLayer);
		Physics2D.queriesStartInColliders = true;
		if (ray) {
			GameObject collisionTarget = ray.transform.gameObject.transform.parent.gameObject;
			// The link is made only when the first node along the segment is the target; a node in
			// between blocks it and flashes instead.
			if (collisionTarget == target) {
				// A power node keeps a single connection: its existing edges are removed before
				// the new one is added.
				if (selection.GetComponent<EditorPower> ()) {
					RemoveAllConnections (selection);
				}
				if (target.GetComponent<EditorPower>()) {
					RemoveAllConnections (target);
				}
				int nodeID = nodeList.IndexOf (selection);
				int collisionTargetID = nodeList.IndexOf (target);
				solution [nodeID].Add (collisionTargetID);
				solution [collisionTargetID].Add (nodeID);
				// Lines are created with the lower-index node as source, so RemoveLine can find
				// them using the same ordering.
				if (nodeID < collisionTargetID) {
					CreateLine(selection, target);
				} else {
					CreateLine(target, selection);
				}
			} else {
				if (collisionTarget.GetComponent<EditorNode> ()) {
					collisionTarget.GetComponent<EditorNode> ().ClickedClose ();
				}
				if (collisionTarget.GetComponent<EditorPower> ()) {
					collisionTarget.GetComponent<EditorPower> ().ClickedClose ();
				}
			}
		}
	}

	public void RemoveConnection(GameObject target) {
		int selectionIndex = nodeList.IndexOf (selection);
		int targetIndex = nodeList.IndexOf (target);
		solution [selectionIndex].Remove (targetIndex);
		solution [targetIndex].Remove (selectionIndex);
		if (selectionIndex < targetIndex) {
			RemoveLine(selection, target);
		} else {
			RemoveLine(target, selection);
		}
	}

	/// <summary>
	/// Form used by RemoveAllConnections, which works on nodes other than the selection.
	/// </summary>
	public void RemoveConnection(GameObject source, GameObject target) {
		int sourceIndex = nodeList.IndexOf (source);
		int targetIndex = nodeList.IndexOf (target);
		solution [sourceIndex].Remove (targetIndex);
		solution [targetIndex].Remove (sourceIndex);
		if (sourceIndex < targetIndex) {
			RemoveLine(source, target);
		} else {
			RemoveLine(target, source);
		}
	}

	public void RemoveAllConnections(GameObject removedNode) {
		int removedNodeIndex = nodeList.IndexOf (removedNode);
		// Each pass removes the first listed edge from both lists, so the loop ends once the node
		// has no edges left.
		while (solution [removedNodeIndex].Count > 0) {
			GameObject targetNode = nodeList[solution[removedNodeIndex][0]];

			RemoveConnection(removedNode, targetNode);
		}
	}

	public void CreateLine(GameObject source, GameObject target) {
		EditorLine newLine = Instantiate(editorLine, source.transform.position, Quaternion.identity);
		newLine.SetSource(source);
		newLine.SetTarget(target);
		lines.Add (newLine);
	}

	/// <summary>
	/// Source and target must be given in the order used at creation, lower index first; when
	/// several lines match, the last one found is removed.
	/// </summary>
	public void RemoveLine(GameObject source, GameObject target) {
		EditorLine removedLine = null;
		foreach (EditorLine line in lines) {
			if (line.GetSource() == source && line.GetTarget() == target) {
				removedLine = line;
			}
		}
		lines.Remove (removedLine);
		Destroy (removedLine.gameObject);
	}

	public GameObject GetSelection() {
		return selection;
	}
	
	public int NodeListFind(GameObject nodeObject) {
		return nodeList.IndexOf (nodeObject);
	}

	public int CountConnections (int nodeIndex) {
		return solution [nodeIndex].Count;
	}

	public void Save() {
		int saveIndex = 0;
		// A new puzzle is appended at index PuzzleCount, and that index becomes the editor index,
		// so later saves overwrite the same slot.
		if (manager.GetEditorIndex () < 0) {
			saveIndex = manager.PuzzleCount();
			manager.SetEditorIndex(saveIndex);
		} else {
			saveIndex = manager.GetEditorIndex();
		}
		Puzzle savePuzzle = new Puzzle();
		// Node data is written in nodeList order, which keeps solution's indices valid and the
		// power node first.
		foreach (GameObject nodeObject in nodeList) {
			NodeData nodeData = null;
			if (nodeObject.GetComponent<EditorPower> ()) {
				nodeData = nodeObject.GetComponent<EditorPower> ().GetData ();
			} else if (nodeObject.GetComponent<EditorNode> ()) {
				nodeData = nodeObject.GetComponent<EditorNode> ().GetData ();
			}
				savePuzzle.AddNodeData (nodeData);
		}
		savePuzzle.SetSolutionData (solution);
		savePuzzle.SetTargetCount (currentPuzzle.GetTargetCount ());
		manager.SavePuzzle (savePuzzle, saveIndex);
	}

	public void NewPuzzle() {
		currentPuzzle = new Puzzle ();
		CreatePower (-8, 0);
		// Shown numbers are 1-based: with 4 stored puzzles, a new one displays 5.
		puzzleNumber.text = (manager.PuzzleCount() + 1).ToString ();
		targetNumber.text = "1";
	}

	public void LoadPuzzle() {
		currentPuzzle = new Puzzle(manager.LoadPuzzle (manager.GetEditorIndex()));
		puzzleNumber.text = (manager.GetEditorIndex() + 1).ToString ();
		puzzleID.text = currentPuzzle.GetID ();
		int nodeIndex = 0;

		// The first stored node is rebuilt as the power node and the rest as ordinary nodes,
		// matching the order Save writes.
		foreach (NodeData nodeData in currentPuzzle.nodeList) {
			if (nodeIndex == 0) {
				CreatePower (nodeData.xPos, nodeData.yPos);
			} else {
				CreateNode (nodeData.xPos, nodeData.yPos);
			}
			nodeIndex++;
		}
		targetNumber.text = currentPuzzle.GetTargetCount().ToString ();
	}

	public void LoadSolution() {
		int sourceIndex = 0;
		foreach (GameObject node in nodeList) {
			// CreateConnection links from the current selection, so the selection is set to each
			// node in turn and cleared at the end.
			selection = node;
			List<int> connectionList = currentPuzzle.firstSolution.GetSolution()[sourceIndex];
			foreach (int targetIndex in connectionList) {
				// Each edge is listed at both endpoints, so taking it only from the lower index
				// creates it once. Loaded edges still pass CreateConnection's line-of-sight and
				// power-node rules.
				if (targetIndex > sourceIndex) {
					CreateConnection(nodeList[targetIndex]);
				}
			}
			sourceIndex++;
		}
		selection = null;
	}

	public void BackButton() {
		Application.LoadLevel("PuzzleData");
	}

	/// <summary>
	/// Breadth-first walk from node 0 over solution. The puzzle is valid only if at least two nodes
	/// are reached and all of nodeList is reached. For example, nodes 0, 1, 2 with only edge 0-1
	/// reach two nodes and fail, and a lone power node reaches only one and fails.
	/// </summary>
	public bool Validation() {
		List<int> confirmedNodes = new List<int> ();
		List<int> nearbyNodes = new List<int> ();
		nearbyNodes.Add (0);
		while (nearbyNodes.Count > 0) {
			int checkedNode = nearbyNodes [0];
			foreach (int potentialNode in solution[checkedNode]) {
				if(!nearbyNodes.Contains(potentialNode) && !confirmedNodes.Contains(potentialNode)) {
					nearbyNodes.Add (potentialNode);
				}
			}
			confirmedNodes.Add(nearbyNodes[0]);
			nearbyNodes.RemoveAt(0);
		}
		if (confirmedNodes.Count > 1) {
			if (confirmedNodes.Count == nodeList.Count) {
				return true;
			}
		} 
		return false;
	}

	public void SolutionNumberDown() {
		// Keeps the target count at 1 or more.
		if (currentPuzzle.GetTargetCount() > 1) {
			currentPuzzle.SetTargetCount (currentPuzzle.GetTargetCount() - 1);
		}
		targetNumber.text = currentPuzzle.GetTargetCount().ToString ();
	}

	public void SolutionNumberUp() {
		currentPuzzle.SetTargetCount (currentPuzzle.GetTargetCount() + 1);
		targetNumber.text = currentPuzzle.GetTargetCount().ToString ();
	}

	public void SetSolutionNumber() {
		int newNumber;
		// Unparsable text keeps the current count, and values below 1 become 1; the field is then
		// rewritten with the stored value.
		if (!int.TryParse (targetNumber.text, out newNumber)) {
			newNumber = currentPuzzle.GetTargetCount ();
		}
		if (newNumber < 1) {
			newNumber = 1;
		}
		Debug.Log ("Current before: " + currentPuzzle.GetTargetCount());
		currentPuzzle.SetTargetCount (newNumber);
		Debug.Log ("Current after: " + currentPuzzle.GetTargetCount());
		targetNumber.text = currentPuzzle.GetTargetCount().ToString ();
	}
}
