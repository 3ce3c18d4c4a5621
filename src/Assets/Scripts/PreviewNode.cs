using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references to an image and a number label; it adds no behaviour.
/// </summary>
public class PreviewNode : MonoBehaviour {
	
	public Image image;
	public Text number;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
