/*
 * Serializes a node's position as X and Y attributes along with the number of connections it
 * needs.
 */
using UnityEngine;
using System.Xml.Serialization;

public class NodeData {
	[XmlAttribute("X")]
	public float xPos;
	[XmlAttribute("Y")]
	public float yPos;
	[XmlAttribute("Connections")]
	public int i_connections;
	
	/// <summary>
	/// XmlSerializer needs this parameterless constructor to rebuild nodes when loading.
	/// </summary>
	public NodeData () {
	}
	
	public NodeData (Vector2 nodePosition, int nodeConnections) {
		this.xPos = nodePosition.x;
		this.yPos = nodePosition.y;
		this.i_connections = nodeConnections;
	}
	
	public Vector2 GetPosition () {
		return new Vector2 (this.xPos, this.yPos);
	}
	
	public void SetConnections (int number) {
		this.i_connections = number;
	}
	
	public int GetConnections () {
		return this.i_connections;
	}
}
