using UnityEngine;
using Xunit;

// The palette paints the camera at each scene load, nodes, buttons and stars.
public class PaletteTests : Run
{
	[Fact]
	public void PaletteColoursPaintCameraNodesAndStars ()
	{
		Start ();
		GameObject.Find ("Palette").GetComponent<Palette> ().backgroundColor = new Color (0.1f, 0.2f, 0.3f);
		string shown = Printed ("click Play", "show");
		Assert.Contains ("Main Camera: background RGBA(0.10, 0.20, 0.30, 1.00)", shown);
		Assert.Contains ("Star 1: image RGBA(0.35, 0.35, 0.40, 1.00)", shown);
		shown = Printed ("click Play", "show");
		Assert.Contains ("Main Camera: background RGBA(0.10, 0.20, 0.30, 1.00)", shown);
		Assert.Contains ("  Dot: sprite RGBA(0.35, 0.35, 0.40, 1.00)", shown);
		Do (Drag (0, 0, 3, 0));
		Do (Power (-3, 0));
		Assert.Contains ("  Dot: sprite RGBA(0.20, 0.70, 0.45, 1.00)", Show ());
		Assert.Contains ("Button 1: button \"1\" RGBA(0.10, 0.20, 0.30, 1.00) RGBA(0.20, 0.70, 0.45, 1.00)", Printed ("click Exit", "show"));
	}
}
