/*
 * Counts links on a node and mirrors them on its circles. Every frame it shows the target number,
 * and MakeLink and BreakLink hide or reshow one circle per link.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Node : MonoBehaviour {

	public Text number;
	public Dot dot;
	public List<Circle> circlesList;
	
	private int i_linksTarget;
	private int i_linksCurrent;
	
	private bool b_selected;
	private bool b_powered;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		number.text = i_linksTarget.ToString ();
	}
	
	public void SetLinksTarget (int target) {
		this.i_linksTarget = target;
	}
	
	public void MakeLink () {
		// The index is links left minus one, taken before the count changes. With a target of 3
		// and no links, circle 2 hides first, and BreakLink reshows that same circle after
		// decrementing.
		circlesList [GetLinksLeft() - 1].Disappear ();
		this.i_linksCurrent ++;
	}
	
	public void BreakLink () {
		this.i_linksCurrent--;
		circlesList [GetLinksLeft() - 1].Appear ();
	}
	
	public int GetLinksLeft () {
		return (this.i_linksTarget - this.i_linksCurrent);
	}
	
	public void SetSelected (bool select) {
		this.b_selected = select;
	}
	
	public bool GetSelected () {
		return this.b_selected;
	}
	
	public void SetPowered (bool power) {
		this.b_powered = power;
	}
	
	public bool GetPowered () {
		return this.b_powered;
	}
}
