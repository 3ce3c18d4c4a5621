/*
 * Checks the saved puzzle and solution files that a game start writes into the test's own data
 * folder, and how LocalSolutions decides whether a link list is new. Each Start in the first test
 * runs Host.Begin again on the same folder, so files written by one start are what the next start
 * reads. Files are changed both through the GameManager and directly through PuzzleList, then read
 * back with the same loaders.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// Saved data, and the solution rules it rests on.
public class SavedDataTests : Run
{
	static List<string> IDs (string file) => PuzzleList.Load (file).Puzzles.Select (p => p.GetID ()).ToList ();

	/// <summary>
	/// Each inner array is one node's list of the node indices it links to.
	/// </summary>
	static Solution Links (params int[][] lists) => new Solution { solutionList = lists.Select (l => l.ToList ()).ToList () };

	[Fact]
	public void FirstStartCopiesTheDefaultsAndLaterStartsKeepTheSavedList ()
	{
		Start ();
		string puzzles = Path.Combine (data, "NodePuzzles.xml"), solutions = Path.Combine (data, "LocalSolutions.xml");
		List<string> defaults = IDs (puzzles);
		Assert.Equal (7, defaults.Count);
		Assert.Equal ("u8jzPde0Ig", defaults [0]);
		Assert.Equal (defaults, LocalSolutions.Load (solutions).solutions.Select (s => s.GetPuzzleID ()));
		Manager.AddSolution (Manager.LoadPuzzle (0), Manager.LoadPuzzle (0).firstSolution);

		Start ();
		Assert.Equal (defaults, IDs (puzzles));
		// A count of 1 after restarting shows the saved solutions file is kept rather than copied
		// again from the defaults.
		Assert.Equal (1, Manager.GetSolutionCount (Manager.LoadPuzzle (0)));

		PuzzleList shorter = PuzzleList.Load (puzzles);
		// This keeps only the first two puzzles; after the next start the IDs match the seven
		// defaults again while puzzle 1 keeps its changed target count of 4.
		shorter.Puzzles.RemoveRange (2, 5);
		shorter.Puzzles [1].SetTargetCount (4);
		shorter.Save (puzzles);
		Start ();
		Assert.Equal (defaults, IDs (puzzles));
		Assert.Equal (4, Manager.LoadPuzzle (1).GetTargetCount ());
		Assert.Equal (1, Manager.GetSolutionCount (Manager.LoadPuzzle (0)));
	}

	[Fact]
	public void CheckSolutionTellsNewKnownAndUnknownPuzzle ()
	{
		LocalSolutions local = new LocalSolutions ();
		PuzzleSolutions first = new PuzzleSolutions (), second = new PuzzleSolutions ();
		first.SetPuzzleID ("first");
		second.SetPuzzleID ("second");
		local.solutions.AddRange (new [] { first, second });
		local.AddSolution ("second", Links (new [] { 1 }, new [] { 0, 2 }, new [] { 1 }));

		// A different link set for a known puzzle returns 1, meaning new.
		Assert.Equal (1, local.CheckSolution ("second", Links (new [] { 2 }, new [] { 2 }, new [] { 0, 1 })));
		// Only the order inside node 1's list differs from the stored solution, and -1 means
		// already known, so order within a node's list does not count.
		Assert.Equal (-1, local.CheckSolution ("second", Links (new [] { 1 }, new [] { 2, 0 }, new [] { 1 })));
		local.AddSolution ("first", Links (new [] { 1 }, new [] { 2, 0 }, new [] { 1 }));
		Assert.Equal (-1, local.CheckSolution ("first", Links (new [] { 1 }, new [] { 0, 2 }, new [] { 1 })));
		// -2 is returned for a puzzle ID that has no entry.
		Assert.Equal (-2, local.CheckSolution ("none", Links (new [] { 1 }, new [] { 0 })));
		// Still 1, so CheckSolution does not store what it checks.
		Assert.Equal (1, local.CountSolutions ("second"));
	}
}
