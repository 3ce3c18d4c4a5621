/*
 * Saves and loads the whole puzzle collection as XML, and offers helpers to merge in another list
 * and to look up puzzle IDs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

[XmlRoot("PuzzleCollection")]
public class PuzzleList {
	
	[XmlArray("Puzzles"),XmlArrayItem("Puzzle")]
	public List <Puzzle> Puzzles = new List<Puzzle> ();
	
	public void Save (string path) {
		XmlSerializer serializer = new XmlSerializer (typeof(PuzzleList));
		using (FileStream stream = new FileStream (path, FileMode.Create)) {
			serializer.Serialize (stream, this);
		}
	}
	
	public static PuzzleList Load (string path) {
		var serializer = new XmlSerializer (typeof(PuzzleList));
		PuzzleList tempListing;
		using (FileStream stream = new FileStream (path, FileMode.Open)) {
			tempListing = serializer.Deserialize (stream) as PuzzleList;
		}
		return tempListing;
	}
	
	public void Combine (PuzzleList tempList) {
		
		// Merging is by position, not ID: only puzzles beyond this list's length are appended. For
		// example, a list of 10 combined with one of 12 gains the other's items 10 and 11.
		if (tempList.Puzzles.Count > this.Puzzles.Count)
		{
			for (int index = this.Puzzles.Count; index < tempList.Puzzles.Count; index++)
			{
				this.Puzzles.Add (tempList.Puzzles[index]);
			}
		}
	}
	
	/// <summary>
	/// Counts puzzles sharing an ID, so a result above one reveals a duplicate.
	/// </summary>
	public int CountID (string testID) {
		int counter = 0;
		
		for (int puzzlePos = 0; puzzlePos < this.Puzzles.Count; puzzlePos++)
		{
			if (this.Puzzles[puzzlePos].GetID () == testID)
			{
				counter++;
			}
		}
		return counter;
	}
	
	public bool ContainsID (string searchID) {
		for (int index=0; index<this.Puzzles.Count; index++)
		{
			if (this.Puzzles[index].GetID () == searchID)
			{
				return true;
			}
		}
		return false;
	}
}
