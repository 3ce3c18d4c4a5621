using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// Solution matrix class 
/// necessary for XML Serialization.
/// </summary>
public class Solution : System.IEquatable<Solution>
{
	//Matrix to hold solution information in.
	public List<List<int>> solutionList = new List<List<int>> ();
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Solution"/> class.
	/// </summary>
	public Solution() { }
	
	#region Solution Functions

	/// <summary>
	/// Adds a connection to
	/// the solution matrix.
	/// </summary>
	/// <param name="source">Source.</param>
	/// <param name="target">Target.</param>
	public void AddConnection (int source, int target)
	{
		// The row must already exist. Sorting after each add keeps the rows ordered for Equals.
		solutionList[source].Add (target);
		solutionList[source].Sort ();
	}
	
	/// <summary>
	/// Removes the connection to
	/// the solution matrix
	/// </summary>
	/// <param name="source">Source.</param>
	/// <param name="target">Target.</param>
	public void RemoveConnection (int source, int target)
	{
		// Removes only the first occurrence of the target.
		solutionList[source].Remove (target);
		solutionList[source].Sort ();
	}

	/// <summary>
	/// Clears the solution.
	/// </summary>
	public void ClearSolution ()
	{
		foreach (List<int> internalList in solutionList) 
		{
			internalList.Clear();
		}
		
		solutionList.Clear ();
	}

	/// <summary>
	/// Sets the solution.
	/// </summary>
	/// <returns>The solution.</returns>
	/// <param name="inputList">Input list.</param>
	public void SetSolution(List<List<int>> inputList)
	{
		// Stores the caller's list, not a copy, so later sorts and edits affect both sides.
		solutionList = inputList;
	}

	/// <summary>
	/// Sorts the solution for
	/// comparison purposes.
	/// </summary>
	public void SortSolution ()
	{
		foreach(List<int> list in solutionList)
		{
			list.Sort ();
		}
	}
	
	/// <summary>
	/// Gets the solution.
	/// </summary>
	/// <returns>The solution.</returns>
	public List<List<int>> GetSolution ()
	{
		// Sorts in place on every call, so even reading reorders the stored rows.
		SortSolution ();
		return solutionList;
	}
	#endregion

	#region Equals Override 
	/// <summary>
	/// Equalses the specified other.
	/// </summary>
	/// <returns><c>true</c>, if matrix was equaled, <c>false</c> otherwise.</returns>
	/// <param name="other">Other.</param>
	public bool Equals(Solution other)
	{
		//Checks for null value in comparison.
		if (other == null)
			return false;
		
		//Checks dimensionality of matrices.
		if (other.GetSolution ().Count != solutionList.Count) 
		{
			// A different number of rows is never equal.
			return false;
		}
		
		//Steps through each list in matrix
		//and makes sure all contents are the same.
		for(int i = 0; i < other.GetSolution().Count; i ++)
		{
			//Copies solution outloud for reading into lists.
			List<int> tempList1 = other.GetSolution () [i];
			List<int> tempList2 = GetSolution () [i];

			//Compares if the lists are the same.
			if(!tempList1.SequenceEqual(tempList2))
			{
				// Rows are compared in order, which works because GetSolution sorted both; e.g.
				// [2,1] and [1,2] compare equal.
				return false;
			}
		}

		return true;
	}
	#endregion
}
