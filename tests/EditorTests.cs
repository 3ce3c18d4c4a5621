using System.Linq;
using Xunit;

// The puzzle editor and its node control.
public class EditorTests : Run
{
	[Fact]
	public void NewPuzzleTakesTargetButtonsAndTypedTargetAndSavesTheShownTarget ()
	{
		Start ();
		Do ("click Editor", "click New", "click TargetUp", "click TargetUp", "click TargetDown");
		Assert.Contains ("TargetNumber: field \"2\"", Show ());
		Do ("type TargetNumber 0");
		Assert.Contains ("TargetNumber: field \"1\"", Show ());
		Do ("click TargetUp", "type TargetNumber x", "mouse 0 -4 0", "mouse 0 -8 0", "mouse 2 -4 0", "click Save");
		Assert.Equal (8, Manager.PuzzleCount ());
		Assert.Equal (2, Manager.LoadPuzzle (7).GetTargetCount ());
		Assert.Equal (2, Manager.LoadPuzzle (7).nodeList.Count);
	}

	[Fact]
	public void EditingPuzzleOneShowsItsIDNodesAndLinks ()
	{
		Start ();
		string shown = Printed ("click Editor", "click Puzzle 1", "click Edit", "show");
		Assert.Contains ("PuzzleID: \"u8jzPde0Ig\"", shown);
		Assert.Contains ("EditorLine 1-->2: line (0, 0) to (3, 0)", shown);
	}
}

// The editor's rules: joined boards, renumbered links, dropped links, fail marks; the node control.
public class EditorRuleTests : Run
{
	static EditorManager Editor => UnityEngine.GameObject.Find ("EditorManager").GetComponent<EditorManager> ();

	static UnityEngine.Vector3[] Nodes => All<EditorNode> ().Select (n => n.transform.position).ToArray ();

	void NewPuzzle ()
	{
		Start ();
		Do ("click Editor", "click New");
	}

	[Fact]
	public void SaveWaitsForEveryNodeToBeJoinedAndMiddleClickLinksOrUnlinks ()
	{
		NewPuzzle ();
		Assert.Contains ("Save is not interactable", Printed ("click Save"));
		Do ("mouse 0 -4 0");
		Assert.Contains ("Save is not interactable", Printed ("click Save"));
		Do ("mouse 0 -8 0", "mouse 2 -4 0", "mouse 0 0 2", "mouse 0 0 2");
		Assert.Contains ("Save is not interactable", Printed ("click Save"));
		Do ("mouse 0 -4 0", "mouse 2 0 2");
		Assert.DoesNotContain ("Save is not interactable", Printed ("click Save"));
		Do ("mouse 2 -8 0");
		Assert.Contains ("Save is not interactable", Printed ("click Save"));
		Assert.Contains ("Loaded scene 4 PuzzleData", Printed ("click Back"));
		Assert.Equal (3, Manager.LoadPuzzle (7).nodeList.Count);
	}

	[Fact]
	public void RemovingANodeRenumbersTheLinks ()
	{
		NewPuzzle ();
		Do ("mouse 0 -4 0", "mouse 0 0 0", "mouse 0 4 0", "mouse 0 -8 0", "mouse 2 -4 0", "mouse 0 -4 0", "mouse 2 0 0", "mouse 0 0 0", "mouse 2 4 0");
		Printed ("mouse 1 -4 0", "frames 1");
		Assert.Equal (new [] { 0, 1, 1 }, Enumerable.Range (0, 3).Select (Editor.CountConnections));
		Assert.Equal ("EditorLine 1-->2", All<EditorLine> ().Single ().name);
		Printed ("mouse 0 -8 0", "mouse 2 0 0", "click Save");
		Assert.Equal (new [] { "1", "0 2", "1" }, Manager.LoadPuzzle (7).firstSolution.GetSolution ().Select (l => string.Join (" ", l)));
	}

	[Fact]
	public void ALinkThatAMovedNodeComesToLieOnIsDropped ()
	{
		NewPuzzle ();
		Do ("mouse 0 -4 0", "mouse 0 -6 2", "mouse 0 -8 0", "mouse 2 -4 0", "mouse 0 -6 2");
		Do ("click Down", "click Down", "click Down", "click Down", "frames 1");
		Assert.Contains (new UnityEngine.Vector3 (-6, 0, 0), Nodes);
		Assert.Equal (0, Editor.CountConnections (0));
		Assert.Empty (All<EditorLine> ());
	}

	[Fact]
	public void OutOfBoundsOrTooCloseGivesAFailMarkAndNoNode ()
	{
		NewPuzzle ();
		Do ("mouse 0 8.5 0");
		Assert.Single (All<EditorFailNode> ());
		Do ("mouse 0 -7 0.5");
		Assert.Equal (2, All<EditorFailNode> ().Length);
		Assert.Empty (Nodes);
		Do ("frames 30");
		Assert.Empty (All<EditorFailNode> ());
	}

	[Fact]
	public void NodeControlMovesAndMirrorsTheSelectedNode ()
	{
		NewPuzzle ();
		Do ("mouse 0 2 1", "mouse 0 2 1");
		Assert.Contains ("XPosition: field \"0\"", Printed ("type XPosition -", "show"));
		Do ("type XPosition 3", "click Right", "click Up");
		Assert.Equal (new [] { new UnityEngine.Vector3 (3.5f, 1.5f, 0) }, Nodes);
		Do ("type YPosition 9");
		Assert.Single (All<EditorFailNode> ());
		Do ("click MirrorLR", "click MirrorUD", "click MirrorLR");
		Assert.Equal (2, All<EditorFailNode> ().Length);
		Assert.Equal (new [] { new UnityEngine.Vector3 (3.5f, 1.5f, 0), new UnityEngine.Vector3 (-3.5f, 1.5f, 0), new UnityEngine.Vector3 (3.5f, -1.5f, 0) }, Nodes);
		Assert.Contains ("XPosition: field \"3.5\"", Show ());
	}
}
