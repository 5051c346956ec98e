/*
 * A*-style grid search, driven in this order: SetDestenation, clear foundTarget, PathFind, then
 * TraceBackPath. TraceBackPath returns the route and restores node state and lists for the next
 * search. All per-node values live on the shared Node objects rather than in this class.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pathfinder
{
	private List<Node> open = new List<Node>();
	private List<Node> closed = new List<Node>();
	private Node checkingNode;

	public Node startNode;
	public Node targetNode;
	public bool foundTarget;

	public int MovementCost = 10;

	public bool useAdditionalCosts = true;

	public void SetDestenation(GameObject start, GameObject target)
	{
		startNode = start.GetComponent<Node>();
		targetNode = target.GetComponent<Node>();
		checkingNode = startNode;
	}

	public void PathFind()
	{
		if (!foundTarget)
			FindPath();
	}

	/// <summary>
	/// Seeing the target as a neighbour ends the search at once, before the target is taken from
	/// the open list; h is straight-line distance to the target.
	/// </summary>
	void CalculateNodeValues(Node currentNode, Node TestNode)
	{
		if (TestNode == null)
			return;

		if (TestNode == targetNode)
			foundTarget = true;

		TestNode.m_hValue = Vector3.Distance(TestNode.gameObject.transform.position, targetNode.gameObject.transform.position);



		if (!closed.Contains(TestNode))
		{
			if (open.Contains(TestNode))
			{
				// An already open node is re-parented only if the parent's g plus MovementCost
				// beats its current g.
				float newGValue = currentNode.m_gValue + MovementCost;
				if (newGValue < TestNode.m_gValue)
				{
					TestNode.parentNode = currentNode;
					TestNode.m_gValue = newGValue;
					TestNode.CalculateF();
				}
			}
			else
			{
				TestNode.parentNode = currentNode;
				// A new node's g is its reset base of 10 plus its parent's g, so start 10,
				// neighbour 20, next 30.
				TestNode.m_gValue += currentNode.m_gValue;
				TestNode.CalculateF();
				AddToOpenList(TestNode);
			}
		}
	}

	void AddToOpenList(Node node)
	{
		open.Add(node);
	}

	void AddToClosedList(Node node)
	{
		closed.Add(node);
	}

	void RemoveFromOpenList(Node node)
	{
		open.Remove(node);
	}

	void FindPath()
	{
		if (checkingNode.North != null)
			CalculateNodeValues(checkingNode, checkingNode.North);
		if (checkingNode.East != null)
			CalculateNodeValues(checkingNode, checkingNode.East);
		if (checkingNode.South != null)
			CalculateNodeValues(checkingNode, checkingNode.South);
		if (checkingNode.West != null)
			CalculateNodeValues(checkingNode, checkingNode.West);
		
		AddToClosedList(checkingNode);
		RemoveFromOpenList(checkingNode);
		
		// -1 marks no candidate yet; the lowest f in the open list is expanded next, and earlier
		// entries win ties.
		float smallestFValue = -1;
		for (int i = 0; i < open.Count; i++)
		{
			if (open[i].m_fValue < smallestFValue || smallestFValue == -1)
			{
				smallestFValue = open[i].m_fValue;
				checkingNode = open[i];
			}
		}
		
		if (!foundTarget)
		{
			// After 500 closed nodes the search gives up: node state is restored, the lists are
			// cleared, foundTarget stops the recursion, and the editor is paused.
			if (closed.Count > 500)
			{
				Debug.Log("infinate loop detected target not found!");
				ResetNodes();
				ResetParents();
				closed.Clear();
				open.Clear();
				foundTarget = true;
				Debug.Break();
			}
			
			FindPath();
		}
		else
			return;
	}

	public void ResetParents()
	{
		for (int i = 0; i < open.Count; i++)
		{
			open[i].parentNode = null;
		}

		for (int i = 0; i < closed.Count; i++)
		{
			closed[i].parentNode = null;
		}
	}

	public void ResetNodes()
	{
		for (int i = 0; i < open.Count; i++)
		{
			open[i].m_hValue = 0;
			open[i].m_gValue = MovementCost;
		}
		
		for (int i = 0; i < closed.Count; i++)
		{
			closed[i].m_hValue = 0;
			closed[i].m_gValue = MovementCost;
		}
	}

	public List<Node> TraceBackPath()
	{
		List<Node> Path = new List<Node>();

		Node currentNode = targetNode;

		// Clearing the start's parent makes the backward walk stop there.
		startNode.parentNode = null;

		while (currentNode != null)
		{
			Path.Insert(0, currentNode);
			currentNode = currentNode.parentNode;

			if (Path.Count > 250)
			{
				Debug.Log("infinate loop detected Path reset");
				Debug.Break();
			}

		}

		// Integer division weights cells near the end: for 5 cells, 100, 125, 166, 250, 500.
		// Seaker.SetTarget subtracts the same amounts when it drops the path.
		for (int i = 0; i < Path.Count; i++)
		{
			if (useAdditionalCosts)
				Path[i].m_additionalcost += 500 / (Path.Count - i);
		}
		ResetNodes();
		ResetParents();
		closed.Clear();
		open.Clear();
		return Path;
	}
}
