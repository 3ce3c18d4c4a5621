using System.Collections.Generic;
using System.Linq;
using Xunit;

// The puzzle list, and its move, delete and lock rules.
public class PuzzleDataTests : Run
{
	static List<string> IDs () => Enumerable.Range (0, Manager.PuzzleCount ()).Select (i => Manager.LoadPuzzle (i).GetID ()).ToList ();

	void Open ()
	{
		Start ();
		Do ("click Editor");
	}

	[Fact]
	public void ListSelectsWithPreviewCopiesAndOpensTheEditor ()
	{
		Open ();
		string shown = Printed ("click Puzzle 2", "show");
		Assert.Contains ("button \"2\" not interactable RGBA(0.85, 0.30, 0.30, 0.25)", shown);
		Assert.Equal (new [] { "\"0\"", "\"3\"" }, shown.Split ('\n').Where (l => l.StartsWith ("  Number: \"") && l.Length < 20).Take (2).Select (l => l.Substring (10)));
		Assert.Equal (4, All<PreviewNode> ().Length);
		List<string> before = IDs ();
		Do ("click Copy");
		Assert.Equal (8, Manager.PuzzleCount ());
		Assert.Equal (before [1], IDs () [1]);
		Assert.DoesNotContain (IDs () [2], before);
		Assert.Equal (Manager.LoadPuzzle (1).nodeList.Count, Manager.LoadPuzzle (2).nodeList.Count);
		Assert.Contains ("PuzzleNumber: \"3\"", Printed ("click Edit", "show"));
		Do ("key Escape");
		Assert.Contains ("PuzzleNumber: \"9\"", Printed ("click New", "show"));
		Assert.Contains ("Loaded scene 1 Title", Printed ("key Escape", "key Escape"));
	}

	[Fact]
	public void MoveClampsAtBothEndsAndKeepsTheOrderOfTheOthers ()
	{
		Open ();
		List<string> ids = IDs ();
		Assert.Contains ("MoveBack is not interactable", Printed ("click Puzzle 2", "click MoveStart", "click MoveBack"));
		Assert.Equal (new [] { ids [1], ids [0] }.Concat (ids.Skip (2)), IDs ());
		Do ("click MoveForward10", "click MoveForward");
		Assert.Equal (new [] { ids [0] }.Concat (ids.Skip (2)).Append (ids [1]), IDs ());
		Do ("click MoveBack10");
		Assert.Equal (new [] { ids [1], ids [0] }.Concat (ids.Skip (2)), IDs ());
	}

	[Fact]
	public void DeletingTheLastPuzzleClearsTheSelection ()
	{
		Open ();
		string shown = Printed ("click Puzzle 7", "click Delete", "show");
		Assert.Equal (6, Manager.PuzzleCount ());
		Assert.Contains ("Edit: button \"edit\" not interactable", shown);
		Assert.Empty (All<PreviewNode> ());
	}

	[Fact]
	public void ARowsLockAppliesToItsFivePuzzles ()
	{
		Open ();
		Do ("click LockUp 1", "click LockDown 2");
		Assert.Equal (new [] { 1, 1, 1, 1, 1, 2, 2 }, Enumerable.Range (0, 7).Select (i => Manager.LoadPuzzle (i).GetLockCount ()));
	}
}
