using Xunit;

// Jobs 9 and 10: playing a puzzle.
public class GameTests : Run
{
	const string PuzzleOne = "touch 0 0|drag 3 0|release 3 0|frames 30|touch -3 0|release -3 0|frames 60";

	[Fact]
	public void SolvingPuzzleOneRecordsItAndShowsTheGameOverPanelWithTheCompletionSound ()
	{
		Start ();
		Do ("click Play", "click Play");
		string played = Printed (PuzzleOne.Split ('|'));
		Assert.Contains ("Audio: SFXManager plays complete", played);
		string shown = Show ();
		Assert.Contains ("NewSolution: \"new solution!\"", shown);
		Assert.Contains ("YourSolutions: \"your solutions: 1\"", shown);
		Assert.Contains ("Next: button", shown);
		Assert.Equal (1, Manager.GetSolutionCount (Manager.LoadPuzzle (0)));
	}
}
