using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Puzzle solutions storage
/// that is indexed by a puzzleID
/// string.
/// </summary>
public class PuzzleSolutions {

	/// <summary>
	/// The key that identifies which puzzle these solutions belong to.
	/// </summary>
	public string puzzleID;
	public List<Solution> solutions = new List<Solution>();
	
	/// <summary>
	/// Initializes a new instance of the <see cref="PuzzleSolutions"/> class.
	/// </summary>
	public PuzzleSolutions() { }
	
	/// <summary>
	/// Sets the puzzle ID.
	/// </summary>
	/// <returns>The puzzle ID.</returns>
	/// <param name="newID">New ID.</param>
	public void SetPuzzleID (string newID)
	{
		puzzleID = newID;
	}
	
	/// <summary>
	/// Gets the puzzle ID.
	/// </summary>
	/// <returns>The puzzle ID.</returns>
	public string GetPuzzleID ()
	{
		return puzzleID;
	}
	
	
	/// <summary>
	/// Adds a new solution into
	/// the collection.
	/// </summary>
	/// <param name="newSolution">New solution.</param>
	public void AddSolution(Solution newSolution)
	{
		solutions.Add (newSolution);
	}
	
	/// <summary>
	/// Checks to see if this
	/// game has a solution is already
	/// known.
	/// </summary>
	/// <returns><c>true</c>, if solution was hassed, <c>false</c> otherwise.</returns>
	/// <param name="newSolution">New solution.</param>
	public bool HasSolution(Solution newSolution)
	{
		// Contains uses Solution's IEquatable Equals, so a stored solution matches by its sorted
		// contents, not by reference.
		if(solutions.Contains(newSolution))
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Counts the solutions.
	/// </summary>
	/// <returns>The solutions.</returns>
	public int CountSolutions()
	{
		return solutions.Count;
	}
}
