using System.Linq;
using UnityEngine;
using Xunit;

// The level select, and the unlock and starting selection rules.
public class LevelSelectTests : Run
{
	static LevelSelectManager LevelSelect => GameObject.Find ("LevelSelectManager").GetComponent<LevelSelectManager> ();

	static void Solve (int puzzle, int solutions = 1)
	{
		for (int i = 0; i < solutions; i++)
		{
			Solution fake = new Solution ();
			fake.SetSolution (Enumerable.Range (0, i + 2).Select (n => new System.Collections.Generic.List<int> { n }).ToList ());
			Manager.AddSolution (Manager.LoadPuzzle (puzzle), fake);
		}
	}

	[Fact]
	public void ButtonsShowLockedPuzzlesGreyedAndSelectingShowsStarsOrCountsAndPlayOpensGame ()
	{
		Start ();
		string shown = Printed ("click Play", "show");
		Assert.Contains ("Button 1: button \"1\" RGBA(0.35, 0.35, 0.40, 1.00) RGBA(0.35, 0.35, 0.40, 1.00)", shown);
		Assert.Contains ("Button 6: button \"6\" RGBA(0.35, 0.35, 0.40, 0.30) no image", shown);
		Assert.Contains ("Star 1: image RGBA(0.35, 0.35, 0.40, 1.00) empty star", shown);
		shown = Printed ("click Button 6", "show");
		Assert.Contains ("NeedCount: \"3\"", shown);
		Assert.Contains ("HaveCount: \"0\"", shown);
		Assert.DoesNotContain ("Play", shown);
		Assert.DoesNotContain ("Star 1", shown);
		Assert.Contains ("Loaded scene 3 Game", Printed ("click Button 2", "click Play"));
		Assert.Equal (1, Manager.GetGameIndex ());
		Assert.Contains ("Loaded scene 2 LevelSelect", Printed ("key Escape"));
		Assert.Contains ("Loaded scene 1 Title", Printed ("click Back"));
		Assert.Contains ("Loaded scene 1 Title", Printed ("click Play", "key Escape"));
	}

	[Fact]
	public void UnlockAllTogglesWipeAllForgetsProgressAndScrollMovesTheButtons ()
	{
		Start ();
		Solve (0);
		Do ("click Play", "click Button 6", "click UnlockAll");
		string shown = Show ();
		Assert.Contains ("Play: button", shown);
		Assert.Contains ("Button 6: button \"6\" RGBA(0.35, 0.35, 0.40, 1.00)", shown);
		Do ("click UnlockAll");
		Assert.Equal (0, LevelSelect.GetSelection ());
		Do ("click Button 6");
		Assert.DoesNotContain ("Play: button", Show ());
		Assert.Contains ("Loaded scene 2 LevelSelect", Printed ("click WipeAll"));
		Assert.Equal (0, Manager.GetTotalSolutionCount ());
		Assert.Contains ("Button 1: button \"1\" RGBA(0.35, 0.35, 0.40, 1.00) RGBA(0.35, 0.35, 0.40, 1.00) at (20, -140)", Printed ("click ScrollUp", "show"));
		shown = Printed ("scroll Scrollbar 1", "click ScrollUp", "click ScrollDown", "show");
		Assert.Contains ("Button 1: button \"1\" RGBA(0.35, 0.35, 0.40, 1.00) RGBA(0.35, 0.35, 0.40, 1.00) at (20, -20)", shown);
		Assert.Contains ("Scrollbar: scrollbar 1", shown);
	}

	[Fact]
	public void PuzzlesUnlockAgainstSolutionsCappedAtEachTarget ()
	{
		Start ();
		Solve (0, 3);
		Do ("click Play", "click Button 6");
		Assert.Contains ("HaveCount: \"1\"", Show ());
		Solve (1);
		Solve (2, 3);
		Do ("key Escape", "click Play", "click Button 6");
		Assert.Contains ("Play: button", Show ());
		Assert.Equal (4, Manager.GetTotalSolutionCount ());
	}

	[Fact]
	public void StartingSelectionIsFirstUnsolvedElseFirstIncompleteElseLast ()
	{
		Start ();
		Solve (0);
		Do ("click Play");
		Assert.Equal (1, LevelSelect.GetSelection ());
		foreach (int puzzle in new [] { 1, 2, 3, 4, 5, 6 })
		{
			Solve (puzzle);
		}
		Do ("key Escape", "click Play");
		Assert.Equal (2, LevelSelect.GetSelection ());
		Solve (2, 2);
		Do ("key Escape", "click Play");
		Assert.Equal (6, LevelSelect.GetSelection ());
	}
}
