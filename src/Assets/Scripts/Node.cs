/*
 * One cell of the search graph, on a 10-unit lattice. Awake links up to four neighbours found
 * exactly 10 units away along x or z, dropping any whose point 1 unit up lies inside a Wall box
 * collider. The g, h, f and parent fields are working state for Pathfinder. Every enemy's
 * Pathfinder shares these objects, so one path's m_additionalcost steers the others.
 */
using UnityEngine;


public class Node : MonoBehaviour
{
	private GameObject[] grid;
	private GameObject[] walls;
	/// <summary>
	/// Starts at 10, the value ResetNodes restores, because a newly opened node adds its parent's g
	/// onto this base.
	/// </summary>
	public float m_gValue = 10;
	public float m_hValue;
	public float m_fValue;

	public float m_additionalcost;

	public bool walkable;
	public bool moveTarget;

	public Node parentNode;
	public Node North;
	public Node East;
	public Node South;
	public Node West;

	// Use this for initialization
	void Start ()
	{
	}

	void Awake()
	{
		grid = GameObject.FindGameObjectsWithTag("GridSegment");
		walls = GameObject.FindGameObjectsWithTag("Wall");
		DetectAdjecentNodes();

		moveTarget = false;
	}

	bool CheckForWall(GameObject segment)
	{
		for (int i = 0; i < walls.Length; i++)
		{
			if (walls[i].GetComponent<BoxCollider>().bounds.Contains(segment.transform.position + new Vector3(0, 1, 0)))
			{
				return true;
			}
		}
	
		return false;
	}

	public void CalculateF()
	{
		m_fValue = m_gValue + m_hValue + m_additionalcost;
	}

	void DetectAdjecentNodes()
	{
		GameObject north = GetNodeAtPosition(transform.position + new Vector3(0, 0, 10));
		GameObject east = GetNodeAtPosition(transform.position + new Vector3(10, 0, 0));
		GameObject south = GetNodeAtPosition(transform.position - new Vector3(0, 0, 10));
		GameObject west = GetNodeAtPosition(transform.position - new Vector3(10, 0, 0));

		if (north != null)
		{
			if (!CheckForWall(north))
			{
				North = north.GetComponent<Node>();
			}
			else
				North = null;
		}

		if (east != null)
		{
			if (!CheckForWall(east))
			{
				East = east.GetComponent<Node>();
			}
			else
				East = null;
		}

		if (south != null)
		{
			if (!CheckForWall(south))
			{
				South = south.GetComponent<Node>();

			}
			else
				South = null;
		}

		if (west != null)
		{
			if (!CheckForWall(west))
			{
				West = west.GetComponent<Node>();

			}
			else
				West = null;
		}
	}

	GameObject GetNodeAtPosition(Vector3 pos)
	{
		for (int i = 0; i < grid.Length; i++)
		{
			// Exact vector equality, so a segment even slightly off the lattice is never found as
			// a neighbour.
			if (grid[i].transform.position == pos)
			{
				return grid[i];
			}
		}

		return null;
	}
}
