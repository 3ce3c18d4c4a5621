/*
 * Defines a puzzle within PuzzleList. It holds an ID, its nodes, a stored first solution, how many
 * solutions the player aims for, and the total solution count that unlocks it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class Puzzle {
	
	public string puzzleID = string.Empty;
	public List <NodeData> nodeList = new List<NodeData>();
	public Solution firstSolution = new Solution ();
	public int solutionTarget = 1;
	
	public int lockTarget;
	
	public Puzzle () {
	}
	
	/// <summary>
	/// Copies references, so the new puzzle shares its nodeList and firstSolution objects with the
	/// original.
	/// </summary>
	public Puzzle (Puzzle original) {
		this.puzzleID = original.puzzleID;
		this.nodeList = original.nodeList;
		this.firstSolution = original.firstSolution;
		this.solutionTarget = original.solutionTarget;
	}
	
	public void ClearNodeData () {
		this.nodeList.Clear ();
	}
	
	public void AddNodeData (NodeData newData) {
		
		this.nodeList.Add (newData);
	}
	
	public void ClearSolutionData () {
		this.firstSolution.ClearSolution ();
	}
	
	public void SetSolutionData (List< List<int>> solution) {
		this.firstSolution.SetSolution (solution);
	}
	
	public int GetTargetCount () {
		return this.solutionTarget;
	}
	
	public void SetTargetCount (int target) {
		this.solutionTarget = target;
	}
	
	public int GetLockCount () {
		return this.lockTarget;
	}
	
	public void SetLockCount (int newLock) {
		this.lockTarget = newLock;
	}
	
	public string GetID () {
		return this.puzzleID;
	}
	
	public void GenerateID () {
		this.puzzleID = string.Empty;
		string idKey = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
		// Builds the ID from ten characters picked from idKey. Random.Range with integer bounds
		// excludes the upper bound, so every index is valid. Nothing here checks the ID is unique,
		// but PuzzleList.CountID can count repeats.
		for (int index=0; index<10; index++)
		{
			int keyRange = Random.Range (0,idKey.Length);
			char newChar = idKey[keyRange];
			this.puzzleID += newChar;
		}
	}
}
