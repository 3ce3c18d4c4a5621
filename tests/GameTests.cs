using System.Linq;
using UnityEngine;
using Xunit;

// Playing a puzzle, and the rules of links, power and solutions.
public class GameTests : Run
{
	void Play (int puzzle)
	{
		Start ();
		Do ("click Play", "click Button " + puzzle, "click Play");
	}

	static int LinksLeft (float x, float y) => All<Node> ().Single (n => n.transform.position == new Vector3 (x, y, 0)).GetLinksLeft ();

	[Fact]
	public void SolvingPuzzleOneRecordsItAndShowsTheGameOverPanelWithTheCompletionSound ()
	{
		Play (1);
		Do (Drag (0, 0, 3, 0));
		string played = Printed (Power (-3, 0));
		Assert.Contains ("Audio: SFXManager plays complete", played);
		string shown = Show ();
		Assert.Contains ("NewSolution: \"new solution!\"", shown);
		Assert.Contains ("YourSolutions: \"your solutions: 1\"", shown);
		Assert.Contains ("Next: button", shown);
		Assert.Equal (1, Manager.GetSolutionCount (Manager.LoadPuzzle (0)));
	}

	[Fact]
	public void TutorialTextsFollowPuzzleOneAndTwo ()
	{
		Play (1);
		Assert.Contains ("L1_Connect: \"connect the nodes\"", Show ());
		Do (Drag (0, 0, 3, 0));
		string shown = Show ();
		Assert.Contains ("L1_Tap: \"tap the power node\"", shown);
		Assert.DoesNotContain ("L1_Connect", shown);
		Do (Power (-3, 0));
		Do ("click Next", "frames 1");
		shown = Show ();
		Assert.Contains ("PuzzleNumber: \"2\"", shown);
		Assert.Contains ("L2_Number: \"the number is how many links a node needs\"", shown);
		Assert.DoesNotContain ("L1_", shown);
		Do (Drag (-1, 0, 2, 2));
		Do (Drag (-1, 0, 2, -2));
		Do (Drag (2, 2, 2, -2));
		Assert.DoesNotContain ("L2_", Show ());
		Do ("key Escape", "click Button 3", "click Play");
		Assert.DoesNotContain ("L2_", Show ());
	}

	// The state of the line aimed from one node to a point, before the finger lifts.
	string Aim (float x1, float y1, float x2, float y2)
	{
		Do ($"touch {x1} {y1}", $"drag {x2} {y2}");
		string state = All<Line> ().Select (l => l.GetState ()).Single (s => s == "Blocked" || s == "Active");
		Do ($"release {x2} {y2}", "frames 30");
		return state;
	}

	[Fact]
	public void LinesOntoPowerFullOrLinkedNodesAreBlockedAndLinesStopAtANodeInTheWay ()
	{
		Play (3);
		Do (Drag (-3, 0, 0, 2));
		Assert.Equal ("Blocked", Aim (-3, 0, 0, 2));
		Assert.Equal ("Blocked", Aim (0, 2, -6, 0));
		Do (Drag (-3, 0, 0, -2));
		Assert.Equal ("Blocked", Aim (3, 0, -3, 0));
		Assert.Equal (new [] { 0, 1, 1, 2 }, new [] { LinksLeft (-3, 0), LinksLeft (0, 2), LinksLeft (0, -2), LinksLeft (3, 0) });

		Play (1);
		Do (Drag (3, 0, -3, 0));
		Assert.Equal (0, LinksLeft (0, 0));
		Assert.Equal (0, LinksLeft (3, 0));
	}

	[Fact]
	public void TappingASolidLineBreaksItAndFreesBothNodes ()
	{
		Play (1);
		Do (Drag (0, 0, 3, 0));
		Do ("touch 1.5 0", "release 1.5 0", "frames 30");
		Assert.Equal (1, LinksLeft (0, 0));
		Assert.Equal (1, LinksLeft (3, 0));
		Assert.Single (All<Line> ());
	}

	[Fact]
	public void PowerOnAnUnfinishedBoardDoesNotComplete ()
	{
		Play (1);
		string shown = Printed (Power (-3, 0)) + Show ();
		Assert.DoesNotContain ("plays complete", shown);
		Assert.DoesNotContain ("Restart", shown);
		Assert.Equal (0, Manager.GetSolutionCount (Manager.LoadPuzzle (0)));
	}

	[Fact]
	public void AKnownSolutionCountsOnceAndANewOneAddsAStar ()
	{
		string[] first = { "0 2 3 0", "3 0 0 -2", "0 -2 -3 0", "-3 0 0 2" };
		string[] second = { "-3 0 0 2", "0 2 0 -2", "0 -2 3 0", "3 0 -3 0" };
		Play (3);
		string[] shown = new [] { first, first, second }.Select (solution =>
		{
			Do ("click Restart");
			foreach (float[] p in solution.Select (s => s.Split (' ').Select (float.Parse).ToArray ()))
			{
				Do (Drag (p [0], p [1], p [2], p [3]));
			}
			Do (Power (-6, 0));
			return Show () + Manager.GetSolutionCount (Manager.LoadPuzzle (2));
		}).ToArray ();
		Assert.Contains ("NewSolution", shown [0]);
		Assert.EndsWith ("1", shown [0]);
		Assert.Contains ("OldSolution: \"solution already found\"", shown [1]);
		Assert.EndsWith ("1", shown [1]);
		Assert.Contains ("NewSolution", shown [2]);
		Assert.EndsWith ("2", shown [2]);
		Assert.Equal (2, All<UnityEngine.UI.Image> ().Count (i => i.name.StartsWith ("Star") && i.enabled && i.sprite.name == "full star"));
	}
}
