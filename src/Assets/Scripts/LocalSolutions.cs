/*
 * Stores found solutions as one PuzzleSolutions entry per puzzle ID, saved and loaded whole with
 * XmlSerializer. Lookups scan the list in order and act on the first entry whose ID matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

[XmlRoot("LocalSolutions")]
public class LocalSolutions {
	
	[XmlArray("LocalSolutions"),XmlArrayItem("PuzzleSolution")]
	public List<PuzzleSolutions> solutions = new List<PuzzleSolutions>();
	
	public void Save (string path) {
		XmlSerializer serializer = new XmlSerializer (typeof(LocalSolutions));
		// FileMode.Create replaces any existing file at the path.
		using (FileStream stream = new FileStream (path, FileMode.Create)) {
			serializer.Serialize (stream, this);
		}
	}
	
	public static LocalSolutions Load (string path) {
		var serializer = new XmlSerializer (typeof(LocalSolutions));
		LocalSolutions localSolutions;
		using (FileStream stream = new FileStream (path, FileMode.Open)) {
			localSolutions = serializer.Deserialize (stream) as LocalSolutions;
		}
		return localSolutions;
	}
	
	public bool ContainsID (string searchID) {
		
		for (int index=0; index<this.solutions.Count; index++)
		{
			if (this.solutions[index].GetPuzzleID() == searchID)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Reorders entries to follow the puzzle list. Entries whose ID matches no puzzle are dropped,
	/// and an entry is added once for each puzzle carrying its ID.
	/// </summary>
	public void Sort (PuzzleList puzzleList) {
		List<PuzzleSolutions> tempSolutions = new List<PuzzleSolutions>();
		foreach (Puzzle tempPuzzle in puzzleList.Puzzles)
		{
			string tempID = tempPuzzle.GetID ();
			foreach (PuzzleSolutions newSolution in this.solutions)
			{
				if (newSolution.GetPuzzleID () == tempID)
				{
					tempSolutions.Add (newSolution);
				}
			}
		}
		this.solutions = tempSolutions;
	}
	
	public int CountSolutions (string puzzleID) {
		for (int index=0; index<this.solutions.Count; index++)
		{
			if (this.solutions[index].GetPuzzleID () == puzzleID)
			{
				return this.solutions[index].solutions.Count;
			}
		}
		// -1 tells an unknown puzzle apart from a known puzzle with zero solutions.
		return -1;
	}
	
	public void AddSolution (string puzzleID, Solution winSolution) {
		int index = this.CheckSolution (puzzleID, winSolution);
		if (index >= 0)
		{
			this.solutions[index].AddSolution (winSolution);
		}
	}
	
	/// <summary>
	/// Returns the entry index when the solution is new, -1 when it is already recorded, and -2
	/// when the puzzle has no entry. AddSolution adds only in the first case.
	/// </summary>
	public int CheckSolution (string puzzleID, Solution winSolution) {
		for (int index=0; index<this.solutions.Count; index++)
		{
			if (this.solutions[index].GetPuzzleID () == puzzleID)
			{
				if (this.solutions[index].HasSolution (winSolution) == false)
				{
					return index;
				}
				else
				{
					return -1;
				}
			}
		}
		return -2;
	}
}
