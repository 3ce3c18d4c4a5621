using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Manages the creation
/// and interaction of
/// the line puzzle. 
/// </summary>
public class PuzzleManager : MonoBehaviour {

	#region Fields

	//Game object prefabs

	/// <summary>
	/// Power nodes in the
	/// puzzle.
	/// </summary>
	public Power powerPrefab;

	/// <summary>
	/// Nodes in the
	/// puzzle.
	/// </summary>
	public Node nodePrefab;

	/// <summary>
	/// Lines that
	/// nodes are 
	/// connected by.
	/// </summary>
	public Line linePrefab;

	//Canvases in game

	/// <summary>
	/// The in game canvas 
	/// where the line puzzle
	/// is interacted with.
	/// </summary>
	public Canvas inGameCanvas;

	/// <summary>
	/// The in game canvas group
	/// to hide the puzzle when
	/// the game ends.
	/// </summary>
	public CanvasGroup inGameGroup;

	/// <summary>
	/// The game over canvas
	/// with puzzle information.
	/// </summary>
	public Canvas gameOverCanvas;

	/// <summary>
	/// The game over canvas group
	/// to show the puzzle information
	/// when the game ends.
	/// </summary>
	public CanvasGroup gameOverGroup;

	/// <summary>
	/// The star counter
	/// for the current and
	/// target solutions.
	/// </summary>
	public StarCounter starCounter;

	//Text to be populated with game over information

	/// <summary>
	/// Text announcing a new
	/// solution in the game
	/// over canvas.
	/// </summary>
	public Text newSolutionText;

	/// <summary>
	/// Text announcing
	/// a solution that
	/// already exists
	/// in the game over canvas.
	/// </summary>
	public Text oldSolutionText;

	/// <summary>
	/// Text showing how many
	/// solutions the player
	/// has found for this particular
	/// puzzle.
	/// </summary>
	public Text yourSolutionsText;

	/// <summary>
	/// Text showing the number
	/// of solutions to find for
	/// the puzzle.
	/// </summary>
	public Text targetSolutionsText;

	/// <summary>
	/// Text notifying that new
	/// puzzles are unlocked.
	/// </summary>
	public Text unlockedText;

	/// <summary>
	/// Text notifying that all
	/// target solutions has been
	/// found for the puzzle.
	/// </summary>
	public Text oneStarText;

	/// <summary>
	/// Text notifying that the puzzle
	/// has been solved, and the
	/// target solutions have been found.
	/// </summary>
	public Text fullStarText;

	/// <summary>
	/// Text for indicating
	/// the puzzle number.
	/// </summary>
	public Text puzzleNumberText;

	/// <summary>
	/// Button to move onto the next puzzle 
	/// onced on has been solved.
	/// </summary>
	public Button nextButton;

	/// <summary>
	/// Notifications for tutorial.
	/// </summary>
	public Canvas tutorial;
	public Text 	L1_Connect,L1_From,L1_To,L1_Tap,L1_Break,L2_Connect,L2_Number;

	//Interaction elements

	/// <summary>
	/// The selected node.
	/// </summary>
	private Node selectedNode;

	/// <summary>
	/// The targeted node
	/// is the node that the 
	/// mouse cursor is pointing
	/// at.
	/// </summary>
	private Node targetedNode;

	/// <summary>
	/// The selected line.
	/// </summary>
	private Line selectedLine;

	/// <summary>
	/// Connection to the game manager
	/// for loading the puzzle.
	/// </summary>
	private GameManager manager;
	
	//Puzzle information

	/// <summary>
	/// The node list.
	/// </summary>
	private List<GameObject> nodeList = new List<GameObject>();

	/// <summary>
	/// The solution.
	/// </summary>
	private List<List<int>> solution = new List<List<int>>();

	/// <summary>
	/// The collection
	/// of lines.
	/// </summary>
	private List<Line> lines = new List<Line>();

	/// <summary>
	/// The node layer is the layer number 
	/// that the nodes are placed on so that
	/// raycasting can detect just nodes on 
	/// this layer.
	/// </summary>
	private int nodeLayer = 256;

	/// <summary>
	/// The line layer is the layer number 
	/// that the lines are placed on so that
	/// raycasting can detect just lines on 
	/// this layer.
	/// </summary>
	private int lineLayer = 512;

	/// <summary>
	/// Determines whether line from the 
	/// selected node to targeted node
	/// would break a rule.
	/// </summary>
	private bool b_lineBlocked;

	/// <summary>
	/// Determines if the puzzle is 
	/// currently powered, both from
	/// input or from setting a power
	/// up.
	/// </summary>
	private bool b_powered;

	/// <summary>
	/// Determines if the power up
	/// check needs to happen.
	/// </summary>
	private bool b_powerCheck;

	/// <summary>
	/// Determines when the puzzle
	/// is completed.
	/// </summary>
	private bool b_complete;

	/// <summary>
	/// Determines if the solution is
	/// new or not.
	/// </summary>
	private bool b_newSolution;

	/// <summary>
	/// Determines whether or not
	/// unlocks were achieved.
	/// </summary>
	private bool b_unlocked;

	/// <summary>
	/// The total time for
	/// fading in and out the
	/// puzzle number.
	/// </summary>
	private float f_introTime = 0.75f;

	#endregion

	#region Start

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () 
	{
		// The manager must be found before anything else, since every step below reads the puzzle
		// from it by the current game index.
		manager = GameObject.Find ("GameManager").GetComponent<GameManager>();
		LoadPuzzle ();
		// Must run after LoadPuzzle: it indexes nodeList[0] and the first solution's node, which
		// only exist once the nodes are created.
		LoadPowerLine ();

		//Turns off the game over canvas
		//and other elements that appear
		//when the puzzle is complete.
		gameOverCanvas.enabled = false;
		// Hidden until completion; Update reactivates it each frame once the puzzle is complete.
		starCounter.gameObject.SetActive (false);
		oneStarText.enabled = false;
		fullStarText.enabled = false;
	}

	#endregion

	#region Update

	void Update () 
	{
		//Puzzle number indicator fade after loading.
		if (f_introTime > 0) 
		{
			// The game index is zero-based and shown one-based, so index 0 displays "1".
			puzzleNumberText.text = (manager.GetGameIndex () + 1).ToString ();
			// The ratio runs from 1 down to 0 over the 0.75 second intro, so the scale shrinks
			// from 2 to 0; at 0.375 seconds left it is 0.5 and the scale is 1.
			float newAlpha = f_introTime / 0.75f;
			puzzleNumberText.transform.localScale = new Vector3 (2 * newAlpha, 2 * newAlpha, 1);
			f_introTime -= Time.deltaTime;
		} 
		else 
		{
			puzzleNumberText.enabled = false;
		}

		// Runs every frame, including after completion, so the tutorial can hide itself once
		// b_complete is set.
		Tutorial ();
		
		//Once the level has been solved, turn
		//off in game elements and turn on 
		//game over elements.
		if (b_complete) 
		{
			//Fades out
			//in game canvas.
			if (inGameGroup.alpha > 0) 
			{
				// Fades are per frame, not per second: about 50 frames to fade this out, and about
				// 20 frames for the game over fade-in below.
				inGameGroup.alpha -= 0.02f;
			} else 
			{
				inGameCanvas.enabled = false;
			}
			
			//Fades in
			//game over canvas.
			if (gameOverGroup.alpha < 1) 
			{
				gameOverGroup.alpha += 0.05f;
			}

			//Passes the current and target counts and
			//fades in star counter.
			starCounter.SetCurrent(manager.GetSolutionCount(manager.LoadPuzzle(manager.GetGameIndex())));
			starCounter.SetTarget(manager.LoadPuzzle(manager.GetGameIndex()).GetTargetCount());
			starCounter.GetComponent<CanvasGroup>().alpha = gameOverGroup.alpha;
			starCounter.gameObject.SetActive (true);
			
			//Toggles on text for either new solution
			//or old solution.
			newSolutionText.enabled = b_newSolution;
			oldSolutionText.enabled = !b_newSolution;

			//Toggles on text for if unlock is achieved.
			unlockedText.enabled = b_unlocked;

			//Sets texts for your and target solutions.
			yourSolutionsText.text = "your solutions: " + manager.GetSolutionCount(manager.LoadPuzzle(manager.GetGameIndex()));
			targetSolutionsText.text = "target solutions: " + manager.LoadPuzzle(manager.GetGameIndex()).GetTargetCount();

			//Checks to see if the next button should appear.
			int index = manager.GetGameIndex () + 1;
			//Never appears on the last puzzle.
			if (index >= manager.PuzzleCount ()) 
			{
				nextButton.enabled = false;
				nextButton.GetComponentInChildren<Text>().text = string.Empty;
			} else if (manager.LoadPuzzle (index).GetLockCount () > manager.GetTotalSolutionCount ()) 
				//Doesn't appear if puzzle is locked.
			{
				nextButton.enabled = false;
				nextButton.GetComponentInChildren<Text>().text = string.Empty;
			}

			//Toggles on text for if target star threshold was crossed.
			if (manager.OneStarComplete ()) 
			{
				if (!manager.FullStarComplete ()) 
				{
					//Enables and disables certain text elements.
					if (manager.GetSolutionCount(manager.LoadPuzzle(manager.GetGameIndex())) == 1)
					{
						yourSolutionsText.enabled = false;
						targetSolutionsText.enabled = false;
						oneStarText.enabled = true;
					}
				}
			}

			//Toggles on text for if full star threshold was crossed.
			if (manager.FullStarComplete ()) 
			{
				// The full-star text replaces the counts only at exactly the target count; above
				// the target the counts stay visible.
				if (manager.GetSolutionCount(manager.LoadPuzzle(manager.GetGameIndex())) == manager.LoadPuzzle(manager.GetGameIndex()).GetTargetCount()) 
				{
					yourSolutionsText.enabled = false;
					targetSolutionsText.enabled = false;
					fullStarText.enabled = true;
				}
			}
		} else 
		{
			// Held at 0 during play so the fade-in always starts from transparent.
			gameOverGroup.alpha = 0;
			InputCheck();

			// Applied every frame, so power spreads or resets continuously while the toggle holds
			// its state.
			if(b_powered)
			{
				PowerUp ();
			} else
			{
				PowerDown ();
			}
		}
	}

	#endregion

	#region Creating Nodes
	/// <summary>
	/// Creates a node given the
	/// X and Y position as well
	/// as the number of links
	/// that the node should have
	/// connected.
	/// </summary>
	/// <param name="XPos">X position.</param>
	/// <param name="YPos">Y position.</param>
	/// <param name="connections">Connections.</param>
	public void CreateNode (float XPos, float YPos, int connections)
	{
		// Each node is appended to nodeList and gets a solution row at the same time, so a node's
		// list index is its row; NodeID relies on this.
		Node node = Instantiate(nodePrefab, new Vector3 (XPos, YPos, 0), Quaternion.identity);
		node.SetLinksTarget (connections);
		
		nodeList.Add (node.gameObject);
		solution.Add(new List<int>());
	}
	
	/// <summary>
	/// Creates the power
	/// node given the X and
	/// Y position.
	/// </summary>
	/// <param name="XPos">X position.</param>
	/// <param name="YPos">Y position.</param>
	public void CreatePower (float XPos, float YPos) 
	{
		// The power node gets a row too, keeping nodeList and solution the same length.
		Power power = Instantiate (powerPrefab, new Vector3 (XPos, YPos, 0), Quaternion.identity);
		
		nodeList.Add (power.gameObject);
		solution.Add(new List<int>());
	}
	#endregion

	#region Loading The Puzzle

	/// <summary>
	/// Loads the puzzle.
	/// </summary>
	public void LoadPuzzle() 
	{
		Puzzle puzzle = manager.LoadPuzzle(manager.GetGameIndex ());
		int index = 0;

		// The first NodeData is always built as the power node, so power sits at index 0;
		// PowerSwitch, LoadPowerLine and Validated all depend on that.
		foreach (NodeData node in puzzle.nodeList) 
		{
			if(index == 0)
			{
				CreatePower (node.xPos, node.yPos);
			} else
			{
				CreateNode (node.xPos, node.yPos, node.GetConnections());
			}
			
			index ++;
		}
	}
	
	/// <summary>
	/// Loads a line between the power node
	/// and first solved node.
	/// </summary>
	private void LoadPowerLine () 
	{
		Puzzle puzzle = manager.LoadPuzzle (manager.GetGameIndex ());
		
		//Instantiates a new line.
		Line newLine = Instantiate (linePrefab, nodeList [0].transform.position, Quaternion.identity);
		newLine.SetStartNode (nodeList [0]);
		//Connects through the first line in the first solution to
		//indicate the first node.
		int nextLink = puzzle.firstSolution.GetSolution()[0][0];
		// GetSolution sorts the rows, so this is the lowest-numbered node linked to power in the
		// stored first solution; that row must hold at least one link.
		newLine.SetEndNode (nodeList [nextLink]);
		// Only the node's link count changes here; the power object has no link count in this
		// code.
		nodeList [nextLink].GetComponent<Node> ().MakeLink ();
		
		//Updates this connection on the solution matrix.
		solution [0].Add(nextLink);
		// Links are stored in both rows so the matrix stays symmetric; breaking and validation
		// read either direction.
		solution [nextLink].Add(0);
		
		//Sets the line to a "fixed" state
		//which means that it isn't controlled
		//by the user.
		newLine.SetState("Fixed");
		
		//Adds this line to the lines.
		lines.Add(newLine);
	}

	#endregion

	#region Input Functionality
	/// <summary>
	/// Checks to make sure that the
	/// puzzle state is not "complete"
	/// and then checks for user input.
	/// </summary>
	private void InputCheck ()
	{
		if (!b_complete) 
		{
			// Escape is checked before touch input and returns to level select through the exit
			// button.
			if (Input.GetKeyDown (KeyCode.Escape)) 
			{
				ExitButton();
			}
			
			//Checks to see
			//if the player is
			//clicking an object
			//on the screen.
			if (Clicked () == true)
			{
				// A zero-direction raycast acts as a point test at the touch. Node and line layers
				// are tested separately, and a node hit wins because lines are only checked when
				// no node was hit.
				RaycastHit2D hitObject = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (new Vector2 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y)),
				                                            Vector2.zero, 
				                                            Mathf.Infinity, 
				                                            nodeLayer);

				RaycastHit2D hitLine = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (new Vector2 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y)),
				                                          Vector2.zero, 
				                                          Mathf.Infinity, 
				                                          lineLayer);

				//ClearSelection clears any selection
				//if the user is holding down a node 
				//or has made a connection.
				ClearSelection ();

				//Checks to
				//see if a Node
				//was clicked.
				if (hitObject) 
				{
					GameObject clickedObject = hitObject.transform.gameObject;

					if (clickedObject.GetComponent<Power>()) 
					{
						//Toggles the power on if the
						//power button is clicked.
						b_powered = !b_powered;
						PowerSwitch();

					}else if (clickedObject.GetComponent<Node>()) 
					{
						//Turns off power if the power node serves as the
						//origination of the line.
						if(b_powered)
						{
							// Touching any node cuts power first, so lines are only edited while
							// the puzzle is unpowered.
							b_powered = false;
							PowerSwitch();
						}

						//Prevents new lines from being created if links are full.
						//Prevents movement if a line is already being created.
						if (clickedObject.GetComponent<Node>().GetLinksLeft() > 0) 
						{
							// Only nodes with links left can start a line; touching a full node
							// still cuts power.
							selectedNode = clickedObject.GetComponent<Node> ();
							clickedObject.GetComponent<Node> ().SetSelected (true);
							
							//Creates a line for visual indication
							//of the link being created.
							selectedLine = Instantiate (linePrefab, selectedNode.transform.position, Quaternion.identity);
							
							//Sets the active line to the current selected nodes.
							selectedLine.SetStartNode(selectedNode.gameObject);
							
							//Sets the line to an "active" state
							//which means that it is controlled
							//by the user.
							selectedLine.SetState("Active");
						}
					}


				} else if(hitLine)
				{
					//Turns off power if line breaking
					//is enabled.
					if(b_powered)
					{
						b_powered = false;
						PowerSwitch();
					}

					//Note the line that was hit and break that
					//line's connections and remove that line
					//from the list of active lines by calling
					//"BreakConnection".
					Line clickedLine = hitLine.transform.parent.gameObject.GetComponent<Line>();
					// The line's collider sits on a child object, so the Line component is read
					// from the parent.
					BreakConnection(clickedLine.GetStartNode().GetComponent<Node>(), clickedLine.GetEndNode().GetComponent<Node>(), clickedLine, hitLine.point);
				}
			}
			
			//Checks to see if
			//a node has been
			//selected and is
			//currently held.
			if (Held () == true && selectedNode != null) 
			{
				//Checks to see if
				//there is a node under
				//to the current mouse
				//position so that
				//any line connections
				//by the user can be
				//rendered blocked or not.
				RaycastHit2D hitObject = new RaycastHit2D ();

				//Ignoring params for starting inside collision
				//ensures that we don't hit the node that the
				//input started from when doing a mouse ray.
				Physics2D.queriesStartInColliders = false;

				//Mouse based check for potential node target.
				RaycastHit2D mouseInput = Physics2D.Linecast (selectedNode.transform.position, Camera.main.ScreenToWorldPoint (new Vector2 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y)), nodeLayer);
				
				// The first linecast finds the first node toward the finger. The second checks the
				// straight path to that node's centre, so a node lying in between becomes the
				// target. Starting outside colliders keeps the source node from hitting itself.
				if (mouseInput) 
				{
					//Get the node object that the player is targeting.
					GameObject tempObject = mouseInput.transform.gameObject;

					//Now we check along the path of the line to see if there are any obstructions
					//between the initial node and the targeted node.
					hitObject = Physics2D.Linecast (selectedNode.transform.position, tempObject.transform.position, nodeLayer);
				}
				
				//Restore the "Start In Collider" flag for future raycasts.
				Physics2D.queriesStartInColliders = true;

				//Determine whether to draw the targeting line; if there
				//is a potential target and there is nothing in between
				//the current node and the target, choose an endpoint 
				//for the active line.
				if (hitObject) 
				{
					GameObject hitNode = hitObject.transform.gameObject;
					
					//Connect this line to the node the player
					//is hovering the mouse/finger over.
					selectedLine.SetEndNode(hitNode);
					
					//Check to see if it is a valid connection. Invalid connections
					//include connecting with the power node, connecting with a node
					//that is already at it's maximum connections (except in the case
					//of connecting to power) and connecting two nodes that are already
					//connected (cannot connect to the same node twice).
					if (hitNode.GetComponent<Power>()) 
					{
						// The power node is never a valid target; its only line comes from
						// LoadPowerLine.
						selectedLine.SetState("Blocked");
						//Updates the line breaking control.
						b_lineBlocked = true;
					} else if(hitNode.GetComponent<Node>())
					{
						//Grab a reference to the targeted node.
						targetedNode = hitNode.GetComponent<Node>();

						//Grab a node ID for the source and target nodes.
						int source = NodeID(selectedNode);
						int target = NodeID(targetedNode);

						//Checks to see if the targeted node is already max linked.
						if (hitNode.GetComponent<Node> ().GetLinksLeft () <= 0) 
						{
							// The target has no links left.
							selectedLine.SetState ("Blocked");
							//Updates the line breaking control.
							b_lineBlocked = true;
						} else if (solution [source].Contains (target)) 
						{
							// The two nodes are already linked; a node can only link to another
							// node once.
							selectedLine.SetState ("Blocked");
							//Updates the line breaking control.
							b_lineBlocked = true;
						} else 
						{
							selectedLine.SetState("Active");
							//Updates the line breaking control.
							b_lineBlocked = false;
						}
					}
				} else 
				{
					//If nothing is under the mouse cursor, keep the active line
					//from looking like it is connected by setting the position
					//to origin and clearing the target node.
					if(targetedNode != null)
					{
						targetedNode = null;
					}
					
					// A null end node keeps the active line from looking connected while nothing
					// is targeted.
					selectedLine.SetEndNode(null);
					selectedLine.SetState("Active");
					//Updates the line breaking control.
					b_lineBlocked = false;
				}
			}
			
			//Checks to see if
			//there is a previously
			//selected node
			//and if the user
			//has released the mouse
			//button/finger.
			if (Released () == true)
			{
				//If the player has ended the line on a viable node,
				//make a connection.
				if(targetedNode && !b_lineBlocked)
				{
					// On the Ended frame Held is also true, so the targeting above has already run
					// for this frame. A connection needs a target and an unblocked line.
					MakeConnection ();
				} else 
				{
					//If the player released on a non-viable node or
					//no node at all, cancel the linking operation.
					ClearSelection ();
				}
			}
		}
	}

	/// <summary>
	/// Clears the selection
	/// if the player releases
	/// on a non viable node
	/// or no node at all.
	/// </summary>
	private void ClearSelection ()
	{
		//Deselects the selected node by setting
		//it's hilight back to normal.
		if (selectedNode) 
		{
			selectedNode.SetSelected (false);
		}

		//Sets the selected line
		//to a cancel state.
		if (selectedLine) 
		{
			// The line is handed off in its Cancel state and the reference is dropped; it is not
			// removed from any list, because it was never added.
			selectedLine.SetState("Cancel");
		}
		
		//Clears the selected node.
		selectedNode = null;
		selectedLine = null;
	}

	/// <summary>
	/// Makes a connection between
	/// two nodes if a given input
	/// fits through all the broken
	/// rule checks.
	/// </summary>
	private void MakeConnection ()
	{
		//Updates the solution matrix conditions.
		int source = NodeID (selectedNode);
		int target = NodeID (targetedNode);
		solution [source].Add (target);
		// Stored in both rows to keep the matrix symmetric, as in LoadPowerLine.
		solution [target].Add (source);
		
		//Turns the line from active to forming.
		selectedLine.SetState ("Forming");
		//Adds the line to the collection of lines.
		lines.Add (selectedLine);
		//Updates the number of links on the nodes.
		selectedNode.MakeLink ();
		targetedNode.MakeLink ();
		
		//Deselects the selected node.
		selectedNode.SetSelected (false);
		// Clearing all three references ends the drag, so a later release does nothing.
		selectedNode = null;
		targetedNode = null;
		selectedLine = null;
		
		ClickSound ();
	}
	
	/// <summary>
	/// Breaks the connection between two
	/// nodes if a given user input 
	/// calls for a removal of
	/// the connection.
	/// </summary>
	/// <param name="source">Source.</param>
	/// <param name="target">Target.</param>
	/// <param name="line">Line.</param>
	/// <param name="breakPoint">Break point.</param>
	public void BreakConnection (Node source, Node target, Line line, Vector3 breakPoint)
	{
		int a = NodeID (source);
		int b = NodeID (target);

		//Removes the connection in the solution matrix.
		solution[a].Remove(b);
		// List.Remove drops only one occurrence; the duplicate check when linking keeps each pair
		// to one entry.
		solution[b].Remove(a);

		//Decreases the number of links for the passed in nodes.
		source.BreakLink ();
		target.BreakLink ();

		//Removes this line from the list of lines on the map.
		lines.Remove (line);
		// Taken out of the list first, so PowerUp and PowerDown no longer touch a breaking line.
		line.SetBreakPosition (breakPoint);
		line.SetState ("Breaking");
	}

	/// <summary>
	/// Determines whether or not 
	/// the player has pressed the 
	/// primary mouse button or one
	/// finger.
	/// </summary>
	/// <returns><c>true</c> if this instance is clicked; otherwise, <c>false</c>.</returns>
	private bool Clicked ()
	{
		// Exactly one touch is required; multi-touch input is ignored by Clicked, Held and
		// Released.
		if (Input.touchCount == 1) 
		{
			if (Input.GetTouch (0).phase == TouchPhase.Began)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Determines whether or not
	/// the player mouse button has 
	/// been held or the player has
	/// placed one finger on the screen
	/// without releasing.
	/// </summary>
	/// <returns><c>true</c> if this instance is held; otherwise, <c>false</c>.</returns>
	private bool Held ()
	{
		if (Input.touchCount == 1) 
		{
			// True for every phase of a single touch, including Began and Ended.
			return true;
		}

		return false;
	}

	/// <summary>
	/// Determines whether or not
	/// the player mouse button has 
	/// been released or the player has
	/// released one finger from the screen.
	/// </summary>
	/// <returns><c>true</c> if this instance is released; otherwise, <c>false</c>.</returns>
	private bool Released()
	{
		if (Input.touchCount == 1) 
		{
			if (Input.GetTouch (0).phase == TouchPhase.Ended)
				return true;
		}

		return false;
	}
	#endregion

	#region Solution Functions
	/// <summary>
	/// Validates whether
	/// or not the puzzle
	/// is completed satisfying
	/// every condition.
	/// </summary>
	/// <returns><c>true</c>, if completed, <c>false</c> otherwise.</returns>
	public bool Validated ()
	{
		//Checks to see if
		//any nodes have unmade links.
		foreach (GameObject node in nodeList) 
		{
			// Only objects with a Node component are checked for remaining links.
			if (node.GetComponent<Node> () && node.GetComponent<Node> ().GetLinksLeft () > 0) 
			{
				return false;
			}
		}
		
		//Checks to see if
		//all nodes are connected to
		//all other nodes through lines.
		List <int> visitedList = new List<int> ();
		List <int> activeList = new List<int> ();
		// A breadth-first walk from index 0, the power node, over the solution rows.
		activeList.Add (0);
		
		while (activeList.Count > 0) 
		{
			int nextNode = activeList [0];
			
			//Go through all the connections for a given
			//node on the solution map.
			foreach (int node in solution[nextNode]) 
			{
				//Checks to see if this node has already been
				//checked or is in the process of being checked.
				if (!activeList.Contains (node) && !visitedList.Contains (node)) 
				{
					activeList.Add (node);
				}
			}
			
			//Add the first node to the visited list
			//and clear it from the active nodes list.
			visitedList.Add (activeList [0]);
			activeList.RemoveAt (0);
		}
		
		// Connected only if every object, power included, was reached; e.g. with 4 objects and
		// links 0-1 and 1-2, 3 are visited and validation fails.
		if (visitedList.Count == nodeList.Count)
			return true;
		return false;
	}

	/// <summary>
	/// Checks to see if the current
	/// solution is new to the game
	/// or has been re-solved.
	/// </summary>
	/// <returns><c>true</c>, if solution new to the puzzle, <c>false</c> otherwise.</returns>
	public bool NewSolution()
	{
		//Loads puzzle and solution so we can pass it
		//into the check function.
		Puzzle puzzle = manager.LoadPuzzle (manager.GetGameIndex ());
		Solution newMatrix = new Solution();
		// SetSolution keeps this list rather than copying it, so the sort reorders the live rows;
		// row order does not matter to Contains or Remove.
		newMatrix.SetSolution(solution);
		newMatrix.SortSolution ();
		
		//Passes the puzzle and solution and checks to see
		//if solution is found in this puzzle, return -1
		//if solution is not found.
		int check = manager.CheckSolution (puzzle, newMatrix);
		
		//If check returns something other than -1 that
		//means the solution was not found in the puzzle.
		//Update the manager object and save the solution.
		if (check >= 0) 
		{
			// A non-negative result from CheckSolution is treated as a new solution.
			return true;
		}

		return false;
	}
	#endregion

	#region Power Functions

	/// <summary>
	/// Switches the power to the opposite
	/// or toggles power in the PuzzleManager
	/// class.
	/// </summary>
	private void PowerSwitch()
	{
		//Indicator is power switch is on or off.
		if(b_powered)
		{
			// Relies on nodeList[0] being the power node.
			nodeList[0].GetComponent<Power> ().SetPowered(true);
		} else
		{
			nodeList[0].GetComponent<Power> ().SetPowered(false);
		}

		ClickSound ();
	}

	/// <summary>
	/// Powers the puzzle up
	/// until power reaches
	/// nodes that are unpowered.
	/// </summary>
	private void PowerUp()
	{
		// Reset each frame; it stays false only when no line started, continued or finished
		// powering this frame.
		b_powerCheck = false;
		//Checks to see what lines are fixed or solid
		//and have a powered or powering node.
		foreach (Line line in lines) 
		{
			//Checks solid and fixed lines
			//and their conditions.
			if (line.GetState () == "Fixed" || line.GetState () == "Solid") 
			{
				// A line takes power from the power object, or from a powered node with no links
				// left, so power spreads only through fully linked nodes.
				if (line.GetStartNode ().GetComponent<Power> () && line.GetStartNode ().GetComponent<Power> ().GetPowered ()) 
				{
					b_powerCheck = true;
					//Sets the start node as the power source.
					line.SetPowerNode (line.GetStartNode());
					line.SetState ("Powering");
				} else if (line.GetStartNode ().GetComponent<Node> () && line.GetStartNode ().GetComponent<Node> ().GetPowered ()) 
				{
					if(line.GetStartNode ().GetComponent<Node>().GetLinksLeft() == 0)
					{
						b_powerCheck = true;
						//Sets the start node as the power source.
						line.SetPowerNode (line.GetStartNode());
						line.SetState ("Powering");
					}
				} else if (line.GetEndNode ().GetComponent<Power> () && line.GetEndNode ().GetComponent<Power> ().GetPowered ()) 
				{
					b_powerCheck = true;
					//Sets the end node as the power source.
					line.SetPowerNode (line.GetEndNode());
					line.SetState ("Powering");
				} else if (line.GetEndNode ().GetComponent<Node> () && line.GetEndNode ().GetComponent<Node> ().GetPowered ()) 
				{
					if(line.GetEndNode ().GetComponent<Node>().GetLinksLeft() == 0)
					{
						b_powerCheck = true;
						//Sets the end node as the power source.
						line.SetPowerNode (line.GetEndNode());
						line.SetState ("Powering");
					}
				}
			}

			//Checks if a line is powering.
			if (line.GetState() == "Powering") 
			{
				// Completion waits while any line is still Powering.
				b_powerCheck = true;
			}

			//Checks if a node has gotten powered.
			if (line.GetState () == "Powered") 
			{
				// Only line ends with a Node component are powered.
				if (line.GetStartNode ().GetComponent<Node> ()) 
				{
					if (!line.GetStartNode ().GetComponent<Node> ().GetPowered ()) 
					{
						b_powerCheck = true;
						//Power the node.
						line.GetStartNode ().GetComponent<Node> ().SetPowered (true);
					}
				}
				
				if (line.GetEndNode ().GetComponent<Node> ()) 
				{
					if (!line.GetEndNode ().GetComponent<Node> ().GetPowered ()) 
					{
						b_powerCheck = true;
						//Power the node.
						line.GetEndNode ().GetComponent<Node> ().SetPowered (true);
					}
				}
			}
		}
		
		//Checks to see if power has stopped spreading
		//and the puzzle is validated.
		if (!b_powerCheck && Validated() )
		{
			//Determine if the solution is a new solution or has been 
			//solved before.
			Puzzle puzzle = manager.LoadPuzzle (manager.GetGameIndex ());
			Solution newMatrix = new Solution();
			// The Solution shares this manager's row lists, and AddSolution receives it as is.
			newMatrix.SetSolution(solution);
			newMatrix.SortSolution ();
			int check = manager.CheckSolution (puzzle, newMatrix);
			
			//If check returns something other than -1 that
			//means the solution was not found in the puzzle.
			//Update the manager object and save the solution.
			if (check >= 0) 
			{
				manager.AddSolution(puzzle, newMatrix);
				b_newSolution = true;
			} else 
			{
				b_newSolution = false;
			}

			//Toggles on the game over view menu and
			//sets the complete state to true.
			b_complete = true;
			// Once complete, Update stops calling InputCheck and PowerUp.
			gameOverCanvas.enabled = true;
			GameObject.Find ("SFXManager").GetComponent<SFXManager> ().PlayComplete ();

			// Runs after AddSolution, so the total solution count already includes a new solution.
			UnlockCheck ();
		}
	}

	/// <summary>
	/// Unlocks check.
	/// </summary>
	void UnlockCheck ()
	{
		//Checks to see if this puzzle is unlocks more puzzles
		//and the solution is new.
		int totalLocked = 0;
		for(int i = 0; i < manager.PuzzleCount (); i++)
		{
			//Sees if puzzle is locked.
			Puzzle puzzleToUnlock = manager.LoadPuzzle(i);
			// Unlock counts only when the total exactly equals some puzzle's lock count; e.g. a
			// lock count of 3 unlocks as the total reaches 3.
			totalLocked = puzzleToUnlock.GetLockCount();
			
			//Saves net puzzle if puzzle is unlocked.
			if(manager.GetTotalSolutionCount() == totalLocked)
			{
				if(b_newSolution)
				{
					b_unlocked = true;
				}
			}
		}
	}

	/// <summary>
	/// Powers the puzzle down.
	/// </summary>
	private void PowerDown()
	{
		// Every node is reset each frame while unpowered.
		foreach (GameObject node in nodeList) 
		{
			if (node.GetComponent<Node>())
			{
				node.GetComponent<Node>().SetPowered(false);
			}
		}

		foreach (Line line in lines) 
		{
			if(line.GetState () == "Powering" || line.GetState () == "Powered")
			{
				// Lines reset to Fixed if they start at power, otherwise to Solid; these are the
				// two states PowerUp spreads from.
				if(line.GetStartNode().GetComponent<Power>())
				{
					line.SetState("Fixed");
				} else 
				{
					line.SetState("Solid");
				}
			}
		}
	}

	/// <summary>
	/// Plays the
	/// click sound
	/// effect.
	/// </summary>
	private void ClickSound()
	{
		// The SFX manager is looked up by name on every call.
		GameObject.Find("SFXManager").GetComponent<SFXManager>().PlayClick();
	}
	#endregion

	#region Tutorial
	/// <summary>
	/// Manages the tutorial.
	/// </summary>
	void Tutorial ()
	{
		//Shows Level 1 tutorial until completed.
		if(manager.GetGameIndex () == 0 && !b_complete)
		{
			//Shows the tutorial canvas.
			tutorial.enabled = true;

			//Toggles on the correct text based on 
			//if the puzzle is complete or not.
			L1_Tap.gameObject.SetActive(Validated());
			L1_Break.gameObject.SetActive(Validated());
			
			// The tutorial text toggles on Validated, which is recomputed for each text every
			// frame.
			L1_Connect.gameObject.SetActive(!Validated());
			L1_From.gameObject.SetActive(!Validated());
			L1_To.gameObject.SetActive(!Validated());

			//Turns off level 2 text.
			L2_Connect.gameObject.SetActive(false);
			L2_Number.gameObject.SetActive(false);
		} else if(manager.GetGameIndex () == 1 && !b_complete)
		{
			//Turns off level 1 tutorial and
			//text on and tutorial canvas.
			tutorial.enabled = true;

			//Turns off level 1 text.
			L1_Tap.gameObject.SetActive(false);
			L1_Break.gameObject.SetActive(false);
			L1_Connect.gameObject.SetActive(false);
			L1_From.gameObject.SetActive(false);
			L1_To.gameObject.SetActive(false);

			//Toggles on the correct text based on 
			//if the puzzle is complete or not.
			L2_Connect.gameObject.SetActive(!Validated());
			L2_Number.gameObject.SetActive(!Validated());
		} else 
		{
			// Also reached on puzzles 0 and 1 once complete, which hides the tutorial.
			tutorial.enabled = false;
		}
	}
	#endregion

	#region Button Functions
	/// <summary>
	/// Restarts the active scene
	/// or the line puzzle.
	/// </summary>
	public void RestartButton ()
	{
		ClickSound ();
		// Reloading the scene rebuilds the puzzle from the manager's current index.
		Application.LoadLevel (Application.loadedLevel);
	}
	
	/// <summary>
	/// Advances the game index
	/// and loads the next line puzzle.
	/// </summary>
	public void NextButton ()
	{
		ClickSound ();
		gameOverCanvas.enabled = false;
		// The index must change before the reload so that Start loads the next puzzle.
		manager.SetGameIndex (manager.GetGameIndex () + 1);
		Application.LoadLevel (Application.loadedLevel);
	}
	
	/// <summary>
	/// Returns to the level
	/// select screen.
	/// </summary>
	public void ExitButton ()
	{
		ClickSound ();
		Application.LoadLevel ("LevelSelect");
	}
	#endregion

	#region Helpful Getters
	/// <summary>
	/// Returns the currently 
	/// selected node.
	/// </summary>
	/// <returns>The selected node.</returns>
	public Node GetSelectedNode ()
	{
		return selectedNode;
	}

	/// <summary>
	/// Returns the node id
	/// for a given node.
	/// </summary>
	/// <returns>The I.</returns>
	/// <param name="node">Node.</param>
	public int NodeID (Node node)
	{
		// Returns -1 for a node not in nodeList, which would fail as a solution index.
		return nodeList.IndexOf (node.gameObject);
	}
	#endregion
}
