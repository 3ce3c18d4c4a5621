using Xunit;

// Jobs 12 and 13: the puzzle editor and its node control.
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
		Do ("click TargetUp", "mouse 0 -4 0", "mouse 0 -8 0", "mouse 2 -4 0", "click Save");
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
