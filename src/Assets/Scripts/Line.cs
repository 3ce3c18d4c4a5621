/*
 * Animates one link between two nodes as two LineRenderer segments. line1 runs from this object's
 * position to mid1Position, and line2 runs from mid2Position to endPosition. The state string set
 * through SetState chooses a step function each frame that moves those three points. DrawLines
 * then picks textures and widths from the state, and Collision fits a box along the line that is
 * enabled only while Solid. Forming, Powering and Breaking move a midpoint a fixed distance per
 * frame. On arrival they switch to Solid or Powered, or destroy the object, while Cancel pulls the
 * end back to the start and then destroys it. SetBreakPosition and SetPowerNode place the
 * midpoints before Breaking or Powering begins.
 */
using UnityEngine;

public class Line : MonoBehaviour {

	public LineRenderer line1;
	public LineRenderer line2;
	public BoxCollider2D collision;
	
	/// <summary>
	/// The cancel, break, solid and power speeds are distances per frame, because the step
	/// functions add them without Time.deltaTime. f_lineDotsSpeed instead multiplies Time.time to
	/// scroll the dots.
	/// </summary>
	public float f_lineDotsSpeed;
	public float f_cancelSpeed;
	public float f_breakSpeed;
	public float f_solidSpeed;
	public float f_powerSpeed;
	
	public Texture solidTexture;
	public float f_solidLineWidth;
	private float f_line1Length;
	private float f_line1Scale;
	
	public Texture dottedTexture;
	public float f_dotLineWidth;
	private float f_line2Length;
	private float f_line2Scale;
	
	public Texture blockedTexture;
	public float f_blockedLineWidth;
	
	public Texture poweredTexture;
	public float f_poweredLineWidth;
	
	/// <summary>
	/// The stretch between mid1Position and mid2Position is left undrawn. When the two coincide,
	/// the segments join into one unbroken line.
	/// </summary>
	private Vector3 mid1Position = new Vector3 ();
	private Vector3 mid2Position = new Vector3 ();
	private Vector3 endPosition = new Vector3 ();
	private Vector3 breakPosition = new Vector3 ();
	private GameObject startNode;
	private GameObject endNode;
	private GameObject powerNode;
	
	/// <summary>
	/// A null state, or one not named in Update, runs no step function, but the line is still drawn
	/// and its collider refreshed.
	/// </summary>
	private string state;
	
	private bool b_blocked = false;
	
	//state: "Active", "Cancel", "Forming", "Solid", "Breaking", "Fixed", "Powering", "Powered", "Blocked"
	
	// Use this for initialization
	void Start () {
		mid1Position = transform.position;
		mid2Position = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (state == "Active")
		{
			Active ();
		}
		if (state == "Blocked")
		{
			Blocked ();
		}
		else if (state == "Cancel")
		{
			Cancel ();
		}
		else if (state == "Forming")
		{
			Forming ();
		}
		else if (state == "Solid")
		{
			Solid ();
		}
		else if (state == "Breaking")
		{
			Breaking ();
		}
		else if (state == "Fixed")
		{
			Fixed ();
		}
		else if (state == "Powering")
		{
			Powering ();
		}
		else if (state == "Powered")
		{
			Powered ();
		}
		// Drawing and collision run after the step, so they use the points moved this frame.
		DrawLines ();
		Collision ();
		
		
	}
	
	public void SetState (string newState) {
		this.state = newState;
	}
	
	private void Active () {
		this.mid1Position = this.transform.position;
		this.mid2Position = this.transform.position;
		if (this.endNode == null)
		{
			// With no end node, the end follows the first touch projected 10 units in front of the
			// camera. Active therefore needs at least one touch present.
			endPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 10));
		}
		else
		{
			this.endPosition = this.endNode.transform.position;
		}
	}
	
	private void Blocked () {
		this.mid1Position = this.transform.position;
		this.mid2Position = this.transform.position;
		this.endPosition = this.endNode.transform.position;
	}
	
	private void Cancel () {
		Vector3 direction = Vector3.Normalize (endPosition - transform.position);
		
		// Snapping once the end is within one step keeps it from overshooting the start. For
		// example, with a speed of 0.2 and a distance of 0.15, it snaps and the object is
		// destroyed.
		if (Vector3.Distance (this.transform.position, this.endPosition) < this.f_cancelSpeed)
		{
			this.endPosition = this.transform.position;
			Destroy (this.gameObject);
		}
		else
		{
			// direction points from the start toward the end, so subtracting it moves the end back
			// toward the start.
			this.endPosition -= direction * this.f_cancelSpeed;
		}
		
		// Both midpoints sit on the end, so line1 alone shows the shrinking line and line2 has
		// zero length.
		mid1Position = endPosition;
		mid2Position = endPosition;
	}
	
	private void Forming () {
		// Only x and y are copied, so endPosition keeps its own z.
		this.endPosition.x = this.endNode.transform.position.x;
		this.endPosition.y = this.endNode.transform.position.y;
		Vector3 direction = Vector3.Normalize (this.endPosition - this.transform.position);
		
		// mid1 grows from the start toward the end node. The grown part is line1, drawn solid, and
		// the rest is line2, drawn dotted.
		if (Vector3.Distance (this.endPosition, this.mid1Position) < this.f_solidSpeed)
		{
			this.mid1Position = this.endPosition;
			SetState ("Solid");
		}
		else
		{
			this.mid1Position += direction*this.f_solidSpeed;
		}
		
		this.mid2Position = mid1Position;
	}
	
	private void Solid () {
		this.endPosition = this.endNode.transform.position;
		this.mid1Position = this.endNode.transform.position;
		this.mid2Position = this.endNode.transform.position;
	}
	
	/// <summary>
	/// The gap opens from the break point set by SetBreakPosition. mid1 retreats toward the start
	/// and mid2 advances toward the end, each by f_breakSpeed per frame.
	/// </summary>
	private void Breaking () {
		Vector3 direction = Vector3.Normalize (this.endPosition - this.transform.position);
		
		if (Vector3.Distance (this.transform.position, this.mid1Position) < f_breakSpeed )
		{
			this.mid1Position = this.transform.position;
		}
		else
		{
			this.mid1Position -= direction * f_breakSpeed;
		}
		
		if (Vector3.Distance (this.endPosition, this.mid2Position) < f_breakSpeed )
		{
			this.mid2Position = this.endPosition;
		}
		else
		{
			this.mid2Position += direction * f_breakSpeed;
		}
		
		// Exact equality is reached because each arm snaps onto its target once within one step.
		if (this.mid1Position == this.transform.position && this.mid2Position == this.endPosition)
		{
			Destroy (this.gameObject);
		}
	}
	
	private void Fixed () {
		this.endPosition = this.endNode.transform.position;
		this.mid1Position = this.endNode.transform.position;
		this.mid2Position = this.endNode.transform.position;
	}
	
	private void Powering () {
		Vector3 direction = Vector3.Normalize (this.endPosition - this.transform.position);
		
		// From the start node, mid1 moves toward the end, so line1 fills with the powered texture.
		// Otherwise mid1 moves back toward the start, so line2 (from mid1 to the end) fills
		// instead.
		if (this.powerNode == this.startNode)
		{			
			if (Vector3.Distance (this.endPosition, this.mid1Position) < f_powerSpeed)
			{
				this.mid1Position = this.endPosition;
				this.SetState ("Powered");
			}
			else
			{
				this.mid1Position += direction*this.f_powerSpeed;
			}
		}
		else
		{
			if (Vector3.Distance (this.transform.position, this.mid1Position) < f_powerSpeed)
			{
				this.mid1Position = this.transform.position;
				this.SetState ("Powered");
			}
			else
			{
				this.mid1Position -= direction*this.f_powerSpeed;
			}
		}
			
		this.mid2Position = mid1Position;
	}
	
	private void Powered () {
		this.endPosition = this.endNode.transform.position;
		this.mid1Position = this.endNode.transform.position;
		this.mid2Position = this.endNode.transform.position;
	}
	
	private void DrawLines () {
		
		// These tests are separate ifs, and a state none of them names keeps whatever texture the
		// previous frame set.
		if (this.state == "Active")
		{
			line1.material.mainTexture = dottedTexture;
			line2.material.mainTexture = dottedTexture;
		}
		
		if (this.state == "Blocked")
		{
			line1.material.mainTexture = blockedTexture;
			line2.material.mainTexture = blockedTexture;
		}
		
		if (this.state == "Cancel")
		{
			line1.material.mainTexture = dottedTexture;
			line2.material.mainTexture = dottedTexture;
		}
		
		if (this.state == "Forming")
		{
			line1.material.mainTexture = solidTexture;
			line2.material.mainTexture = dottedTexture;
		}
		
		if (this.state == "FormingReverse")
		{
			line1.material.mainTexture = dottedTexture;
			line2.material.mainTexture = solidTexture;
		}
		
		if (this.state == "Solid" || this.state == "Breaking" || this.state == "Fixed")
		{
			line1.material.mainTexture = solidTexture;
			line2.material.mainTexture = solidTexture;
		}
		
		if (this.state == "Powering")
		{
			if (this.powerNode == this.startNode)
			{
				line1.material.mainTexture = poweredTexture;
				line2.material.mainTexture = solidTexture;
			}
			else
			{
				line1.material.mainTexture = solidTexture;
				line2.material.mainTexture = poweredTexture;
			}
		}
		
		if (this.state == "Powered")
		{
			line1.material.mainTexture = poweredTexture;
			line2.material.mainTexture = poweredTexture;
		}
		
		
		line1.SetPosition (0, transform.position);
		line1.SetPosition (1, this.mid1Position);
		
		
		line2.SetPosition (0, this.mid2Position);
		line2.SetPosition (1, this.endPosition);
		
		line1.sortingOrder = -1;
		line2.sortingOrder = -1;
		
		// Both lengths are stored in fields because Collision reads them after this call in the
		// same frame.
		this.f_line1Length = Vector3.Distance (this.transform.position, this.mid1Position);
		this.f_line2Length = Vector3.Distance (this.mid2Position, this.endPosition);
		
		// Dotted segments repeat their texture once per world unit of length, so the dots keep
		// their size and scroll with Time.time. For example, a length of 3 tiles the texture three
		// times.
		if (line1.material.mainTexture == dottedTexture)
		{
			float offset = Time.time*f_lineDotsSpeed;
			line1.material.mainTextureOffset = new Vector2 (-offset,0);
			line1.material.mainTextureScale = new Vector2 (f_line1Length, 1f);
			
			line1.SetWidth (f_dotLineWidth,f_dotLineWidth);
		}
		else if (line1.material.mainTexture == solidTexture)
		{
			line1.material.mainTextureOffset = new Vector2 (0,0);
			line1.material.mainTextureScale = new Vector2 (1f,1f);
			
			line1.SetWidth (f_solidLineWidth,f_solidLineWidth);
		}
		else if (line1.material.mainTexture == blockedTexture)
		{
			line1.material.mainTextureOffset = new Vector2 (0,0);
			line1.material.mainTextureScale = new Vector2 (f_line1Length,1f);
			
			line1.SetWidth (f_blockedLineWidth,f_blockedLineWidth);
		}
		else if (line1.material.mainTexture == poweredTexture)
		{
			line1.material.mainTextureOffset = new Vector2 (0,0);
			line1.material.mainTextureScale = new Vector2 (1f,1f);
			
			line1.SetWidth (f_poweredLineWidth,f_poweredLineWidth);
		}
		
		
		if (line2.material.mainTexture == dottedTexture)
		{
			float offset = Time.time*f_lineDotsSpeed;
			line2.material.mainTextureOffset = new Vector2 (-offset,0);
			line2.material.mainTextureScale = new Vector2 (f_line2Length, 1f);
			
			line2.SetWidth (f_dotLineWidth,f_dotLineWidth);
		}	
		else if (line2.material.mainTexture == solidTexture)
		{
			line2.material.mainTextureOffset = new Vector2 (0,0);
			line2.material.mainTextureScale = new Vector2 (1f,1f);
			
			line2.SetWidth (f_solidLineWidth,f_solidLineWidth);
		}
		else if (line2.material.mainTexture == blockedTexture)
		{
			line2.material.mainTextureOffset = new Vector2 (0,0);
			line2.material.mainTextureScale = new Vector2 (2*f_line2Length,1f);
			
			line2.SetWidth (f_blockedLineWidth,f_blockedLineWidth);
		}
		else if (line2.material.mainTexture == poweredTexture)
		{
			line2.material.mainTextureOffset = new Vector2 (0,0);
			line2.material.mainTextureScale = new Vector2 (1f,1f);
			
			line2.SetWidth (f_poweredLineWidth,f_poweredLineWidth);
		}
		
	}
	
	private void Collision () {
		if (state == "Solid")
		{
			collision.enabled = true;
		}
		else
		{
			collision.enabled = false;
		}
		// The box is seven solid-line widths wide. Its length is the drawn length minus 1.5,
		// which, with no gap and a centred box, stops 0.75 short of each end.
		this.collision.size = new Vector2 (f_solidLineWidth * 7, this.f_line1Length + this.f_line2Length - 1.5f);
		// Half of the start-to-end vector puts the box at the line's midpoint, and LookRotation
		// turns the box's y axis along the line.
		this.collision.transform.localPosition = (this.endPosition - transform.position) /2;
		this.collision.transform.rotation = Quaternion.LookRotation (Vector3.forward,(this.endPosition - transform.position));
	}
	
	public void SetStartNode (GameObject node) {
		this.startNode = node;
	}
	
	public void SetEndNode (GameObject node) {
		this.endNode = node;
	}
	
	public GameObject GetStartNode (){
		return this.startNode;
	}
	
	public GameObject GetEndNode (){
		return this.endNode;
	}
	
	public string GetState () {
		return this.state;
	}
	
	public void SetBreakPosition (Vector3 breakPoint) {
		// The touch is projected onto the start-to-end direction so the gap opens on the line
		// itself. For example, start (0,0), end (4,0) and touch (1,2) give a break at (1,0).
		Vector3 directionA = endPosition - transform.position;
		Vector3 directionB = breakPoint - transform.position;
		this.breakPosition = Vector3.Project (directionB,directionA) + transform.position;
		this.mid1Position = this.breakPosition;
		this.mid2Position = this.breakPosition;
	}
	
	public void SetPowerNode (GameObject powered) {
		this.powerNode = powered;
		// Both midpoints begin at the powered node, and Powering moves mid1 away from there.
		this.mid1Position = powered.transform.position;
		this.mid2Position = powered.transform.position;
	}
}
