using Xunit;

// Job 11: the puzzle list.
public class PuzzleDataTests : Run
{
	[Fact]
	public void SelectedPuzzleButtonTakesThePalettesNegativeColour ()
	{
		Start ();
		string shown = Printed ("click Editor", "click Puzzle 2", "show");
		Assert.Contains ("button \"2\" not interactable RGBA(0.85, 0.30, 0.30, 0.25)", shown);
		Assert.Contains ("Power: image", shown);
	}
}
