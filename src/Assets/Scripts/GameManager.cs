/*
 * Holds the puzzle list and the player's recorded solutions for the whole run and survives scene
 * loads. On start it reconciles the saved puzzle file under the persistent data path with the
 * puzzles bundled as a resource. It then builds a solution list with one entry per puzzle ID. The
 * editing calls that save, delete, copy, move or lock a puzzle rewrite the puzzle file through
 * SavePuzzles, which also rebuilds the solution list so it keeps matching the puzzles. Progress
 * queries compare solution counts with each puzzle's target, and two indexes carry the chosen
 * puzzle between scenes.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml;
using System.Xml.Serialization;

public class GameManager : MonoBehaviour
{
	string puzzleFile;
	PuzzleList puzzleList;

	string localSolutionsFile;
	LocalSolutions localSolutionList;

	int editorIndex = -1;
	int gameIndex = -1;

	// Dont destroy this one
	private void Awake ()
	{
		// Keeps this object when scenes change, so the loaded lists and the two indexes carry
		// over.
		DontDestroyOnLoad (this.gameObject);
	}

	void Start ()
	{
		// Checks to see if there is a save file.
		// If the file doesnt exist, load default file
		LoadPuzzles ();
		// Must run after LoadPuzzles, since it walks puzzleList to create the solution entries.
		LoadLocalSolutions ();
	}
		
	void Update ()
	{
		
	}

	void LoadPuzzles ()
	{
		puzzleFile = Path.Combine (Application.persistentDataPath, "NodePuzzles.xml");

		string tempFile = Path.Combine (Application.persistentDataPath, "TempPuzzles.xml");

		// When no saved file exists, the bundled XML is written out to become the saved file.
		// Otherwise the saved file is loaded and the bundled puzzles are merged into it through a
		// temporary copy, which is deleted afterwards.
		if (!File.Exists (puzzleFile))
		{
			// Loads XML file as string
			TextAsset textXml = Resources.Load ("NodePuzzles") as TextAsset;
			XmlDocument doc = new XmlDocument ();
			doc.XmlResolver = null;
			doc.LoadXml (textXml.text);
			doc.Save (puzzleFile);

			puzzleList = PuzzleList.Load (puzzleFile);
			UpdateIDs ();
		}
		else
		{
			puzzleList = PuzzleList.Load (puzzleFile);

			TextAsset textXml = Resources.Load ("NodePuzzles") as TextAsset;
			XmlDocument doc = new XmlDocument ();
			doc.XmlResolver = null;
			doc.LoadXml (textXml.text);
			doc.Save (tempFile);

			PuzzleList unusedPuzzles = PuzzleList.Load(tempFile);
			// IDs are fixed after the merge and before saving, so the written file holds
			// non-empty, unique IDs.
			puzzleList.Combine (unusedPuzzles);
			UpdateIDs ();
			puzzleList.Save (puzzleFile);

			File.Delete (tempFile);
		}
	}


	void SavePuzzles ()
	{
		puzzleFile = Path.Combine (Application.persistentDataPath, "NodePuzzles.xml");

		UpdateIDs ();
		puzzleList.Save (puzzleFile);

		// Rebuilds the solution list, so added puzzles get empty entries and the order follows the
		// new puzzle order.
		LoadLocalSolutions ();
	}

	/// <summary>
	/// Gives every puzzle a non-empty ID that occurs only once. A duplicate is regenerated at the
	/// earlier index: if puzzles 0 and 1 share an ID, puzzle 0 gets a new one at i = 0, and puzzle
	/// 1 then keeps its ID.
	/// </summary>
	void UpdateIDs ()
	{
		for (int i = 0; i < puzzleList.Puzzles.Count; i++)
		{
			if (puzzleList.Puzzles[i].GetID () == string.Empty)
			{
				puzzleList.Puzzles [i].GenerateID ();
			}
			while (puzzleList.CountID (puzzleList.Puzzles[i].GetID()) > 1)
			{
				puzzleList.Puzzles [i].GenerateID ();
			}
		}
	}

	void LoadLocalSolutions ()
	{
		localSolutionsFile = Path.Combine (Application.persistentDataPath, "LocalSolutions.xml");

		// Starts empty, so a missing file yields one blank entry per puzzle. When the file exists,
		// saved entries are kept and only unknown puzzle IDs are appended.
		localSolutionList = new LocalSolutions ();

		if (!File.Exists (localSolutionsFile))
		{
			foreach (Puzzle p in puzzleList.Puzzles)
			{
				// Lets make the local solution list the same size as the node puzzles
				string thisPuzzleID = p.GetID ();

				PuzzleSolutions solution = new PuzzleSolutions ();
				solution.SetPuzzleID (thisPuzzleID);
				localSolutionList.solutions.Add (solution);
			}
		}
		else
		{
			localSolutionList = LocalSolutions.Load (localSolutionsFile);

			foreach (Puzzle p in puzzleList.Puzzles)
			{
				string thisPuzzleID = p.GetID ();

				if (!localSolutionList.ContainsID (thisPuzzleID))
				{
					PuzzleSolutions solution = new PuzzleSolutions ();
					solution.SetPuzzleID (thisPuzzleID);
					localSolutionList.solutions.Add (solution);
				}
			}
		}

		// The list is sorted against the puzzle list, saved, and then read back, so the list in
		// memory matches what the file holds.
		localSolutionList.Sort (puzzleList);
		localSolutionList.Save (localSolutionsFile);
		localSolutionList = LocalSolutions.Load (localSolutionsFile);
	}

	void SaveLocalSolutions ()
	{
		localSolutionsFile = Path.Combine (Application.persistentDataPath, "LocalSolutions.xml");
		localSolutionList.Save (localSolutionsFile);
	}


	// Wipes all progress and loads the default puzzles
	public void WipePuzzles ()
	{
		puzzleFile = Path.Combine (Application.persistentDataPath, "NodePuzzles.xml");
		localSolutionsFile = Path.Combine (Application.persistentDataPath, "LocalSolutions.xml");

		// Each file is replaced only if it already exists. With no puzzle file, the current list
		// is left as it is.
		if (File.Exists (puzzleFile))
		{
			// Deletes the current file
			File.Delete (puzzleFile);

			// Loads XML file as string
			TextAsset textXml = Resources.Load ("NodePuzzles") as TextAsset;
			XmlDocument doc = new XmlDocument ();
			doc.XmlResolver = null;
			doc.LoadXml (textXml.text);
			doc.Save (puzzleFile);
			// Re-Loads the file
			puzzleList = PuzzleList.Load (puzzleFile);
		}

		if (File.Exists (localSolutionsFile))
		{
			File.Delete (localSolutionsFile);
			// Rebuilds one empty entry for each puzzle in the freshly loaded list.
			LoadLocalSolutions ();
		}
	}

	public Puzzle LoadPuzzle (int index)
	{
		return puzzleList.Puzzles [index];
	}

	public void SavePuzzle (Puzzle newPuzzle, int index)
	{
		// Any index at or past the end appends the puzzle; a smaller index overwrites in place.
		if (index >= puzzleList.Puzzles.Count)
		{
			puzzleList.Puzzles.Add (newPuzzle);
		}
		else
		{
			puzzleList.Puzzles[index] = newPuzzle;
		}
		
		SavePuzzles ();
	}

	public void DeletePuzzle (int index)
	{
		puzzleList.Puzzles.RemoveAt (index);

		SavePuzzles ();
	}

	public void CopyPuzzle (int index)
	{
		// The copy gets a fresh ID so its solutions stay separate, and it sits directly after the
		// source.
		Puzzle copy = new Puzzle (puzzleList.Puzzles [index]);
		copy.GenerateID ();
		puzzleList.Puzzles.Insert (index + 1, copy);

		SavePuzzles ();
	}

	public int MovePuzzle (int index, int move)
	{
		// Clamps the target into the list, inserts a second reference and then removes the old
		// one. With A,B,C,D, index 2 and move -1 give 1: inserting C at 1 makes A,C,B,C,D, and
		// removing index 3 leaves A,C,B,D. When move >= 0 the insert lands after newIndex, so the
		// original keeps its position and is removed at index. A zero move, or one pushing past an
		// end the puzzle already sits at, leaves the order unchanged.
		int newIndex = index + move;

		if (newIndex >= puzzleList.Puzzles.Count)
		{
			newIndex = puzzleList.Puzzles.Count - 1;
		}
		if (newIndex < 0)
		{
			newIndex = 0;
		}

		if (move < 0)
		{
			puzzleList.Puzzles.Insert (newIndex, puzzleList.Puzzles [index]);
			puzzleList.Puzzles.RemoveAt (index + 1);
		}
		else
		{
			puzzleList.Puzzles.Insert (newIndex + 1, puzzleList.Puzzles [index]);
			puzzleList.Puzzles.RemoveAt (index);
		}

		SavePuzzles ();
		return newIndex;
	}

	public int PuzzleCount ()
	{
		return puzzleList.Puzzles.Count;
	}

	// Some scene-persistent variables on which puzzle we are using
	public void SetEditorIndex (int index)
	{
		// Both indexes hold -1 until set and are only stored and returned here.
		editorIndex = index;
	}
	public int GetEditorIndex ()
	{
		return editorIndex;
	}

	public void SetGameIndex (int index)
	{
		gameIndex = index;
	}
	public int GetGameIndex ()
	{
		return gameIndex;
	}

	public int GetSolutionCount (Puzzle thisPuzzle)
	{
		return localSolutionList.CountSolutions (thisPuzzle.GetID ());
	}

	public int GetTotalSolutionCount ()
	{
		// Each puzzle adds at most its target: 5 solutions against a target of 3 adds 3.
		int total = 0;
		for (int i = 0; i < PuzzleCount (); i++)
		{
			int current = GetSolutionCount (puzzleList.Puzzles [i]);
			int target = puzzleList.Puzzles [i].GetTargetCount ();
			if (current <= target)
			{
				total += current;
			}
			else
			{
				total += target;
			}
		}
		return total;
	}

	public bool OneStarComplete ()
	{
		// Returns true only if every puzzle has at least one solution; an empty list also gives
		// true.
		for (int i = 0; i < PuzzleCount (); i++)
		{
			if (GetSolutionCount (puzzleList.Puzzles [i]) < 1)
			{
				return false;
			}
		}
		return true;
	}

	public bool FullStarComplete ()
	{
		// Returns true only if every puzzle has reached its own target count.
		for (int i = 0; i < PuzzleCount (); i++)
		{
			if (GetSolutionCount (puzzleList.Puzzles [i]) < puzzleList.Puzzles [i].GetTargetCount ())
			{
				return false;
			}
		}
		return true;
	}

	public void AddSolution (Puzzle thisPuzzle, Solution winSolution)
	{
		// Written to disk at once, so a found solution is kept even if the game closes right
		// after.
		localSolutionList.AddSolution (thisPuzzle.GetID (), winSolution);

		// Saves the current user solutions
		SaveLocalSolutions ();
	}

	public int CheckSolution (Puzzle thisPuzzle, Solution winSolution)
	{
		return localSolutionList.CheckSolution (thisPuzzle.GetID (), winSolution);
	}

	public void LockPuzzle (int index, int target)
	{
		puzzleList.Puzzles [index].SetLockCount (target);
		SavePuzzles ();
	}
}
