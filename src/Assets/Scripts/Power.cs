using UnityEngine;

/// <summary>
/// Holds the powered flag that a child PowerDot reads.
/// </summary>
public class Power : MonoBehaviour {
	
	private bool b_powered;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetPowered (bool power) {
		this.b_powered = power;
	}
	
	public bool GetPowered () {
		return this.b_powered;
	}
}
