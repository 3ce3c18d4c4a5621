/*
 * Drives the splash and title screen through Host commands and checks what they print: scene
 * loads, opened URLs, audio lines and quitting, along with GameManager counts, the puzzle file and
 * PlayerPrefs. Every test except the splash one begins with Start, which is already past the
 * splash.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The splash and the title screen.
public class TitleTests : Run
{
	[Fact]
	public void SplashOpensTitleByItselfAndReturnSkipsItSooner ()
	{
		Host.Begin ();
		// Ninety frames do not yet leave the splash, while twenty more do, so it ends on its own
		// somewhere after frame 90 and by frame 110.
		Assert.DoesNotContain ("Title", Printed ("frames 90"));
		Assert.Contains ("Loaded scene 1 Title", Printed ("frames 20"));

		Host.Begin ();
		// A fresh Begin restarts the splash, and Return loads Title at once.
		Assert.Contains ("Loaded scene 1 Title", Printed ("key Return"));
		Assert.Equal ("Title", Application.loadedLevelName);
	}

	[Fact]
	public void PlayAndEditorOpenTheirScreensAndPanelsOpenAndClose ()
	{
		Start ();
		string credits = Printed ("click Credits", "show");
		Assert.Contains ("made by Example Studio", credits);
		Assert.DoesNotContain ("Play", credits);
		Assert.Contains ("Play: button", Printed ("click Back", "show"));
		Assert.Contains ("more games", Printed ("click Shop", "show"));
		Assert.DoesNotContain ("more games", Printed ("click Back", "show"));
		Assert.Contains ("Loaded scene 2 LevelSelect", Printed ("click Play"));
		// Escape on LevelSelect goes back to Title, while on Title it quits the game.
		Assert.Contains ("Loaded scene 1 Title", Printed ("key Escape"));
		Assert.Contains ("Loaded scene 4 PuzzleData", Printed ("click Editor"));
	}

	[Fact]
	public void StoreAndSocialButtonsOpenTheirURLs ()
	{
		Start ();
		// The store buttons are on the Shop panel and the social ones on Credits, so Back has to
		// close the Shop panel first.
		string printed = Printed ("click Shop", "click Cupix", "click Revolve", "click Back", "click Credits", "click Facebook", "click Twitter");
		Assert.Contains ("OpenURL: market://details?id=com.examplestudio.Cupix", printed);
		Assert.Contains ("OpenURL: market://details?id=com.examplestudio.Revolve", printed);
		Assert.Contains ("OpenURL: https://www.facebook.com/ExampleStudioDevs", printed);
		Assert.Contains ("OpenURL: https://twitter.com/ExampleStudioDevs", printed);
	}

	[Fact]
	public void QuitButtonAndEscapeEndTheGame ()
	{
		Start ();
		Assert.Contains ("Application.Quit", Printed ("click Quit"));
		Start ();
		Assert.Contains ("Application.Quit", Printed ("key Escape"));
	}

	[Fact]
	public void ResetDataRestoresTheDefaultPuzzlesAndEmptiesFoundSolutions ()
	{
		Start ();
		Manager.AddSolution (Manager.LoadPuzzle (0), Manager.LoadPuzzle (0).firstSolution);
		// Deleting puzzle 3 leaves six, so seven after the reset shows the defaults came back.
		Manager.DeletePuzzle (3);
		Do ("click ResetData");
		Assert.Equal (7, Manager.PuzzleCount ());
		Assert.Equal (0, Manager.GetTotalSolutionCount ());
		// Starting again checks that the reset also reached the saved files.
		Start ();
		Assert.Equal (7, PuzzleList.Load (Path.Combine (data, "NodePuzzles.xml")).Puzzles.Count);
		Assert.Equal (0, Manager.GetSolutionCount (Manager.LoadPuzzle (0)));
	}

	[Fact]
	public void SoundButtonSwitchesMusicAndClicksOffAndOn ()
	{
		Start ();
		// Credits is clicked after muting to check that button clicks are silent too.
		string off = Printed ("click Sound", "click Credits");
		Assert.Contains ("Audio: AudioManager stops", off);
		Assert.DoesNotContain ("plays", off);
		Assert.Equal (0, PlayerPrefs.GetInt ("PlaySound"));
		int from = Output.Length;
		// Muting is saved, so the next start does not start the music.
		Start ();
		Assert.DoesNotContain ("AudioManager plays", Output.Substring (from));
		string on = Printed ("click Sound");
		Assert.Contains ("Audio: SFXManager plays click", on);
		Assert.Contains ("Audio: AudioManager plays music", on);
		Assert.Contains ("Audio: SFXManager plays click", Printed ("click Credits"));
	}
}
