/*
 * Drives one enemy along paths from its own Pathfinder over the shared Node grid, feeding path
 * cells to the NavMeshAgent one by one. Each Update handles debug keys, draws the path, and clears
 * the global sighting within 4.5 units. With no sighting active, it replans when the path ends,
 * toward the best unclaimed segment or a random walkable one. GameControler calls ChasePlayer to
 * replan toward the sighting, and Move overrides the path near the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class Seaker : MonoBehaviour
{
	private GameObject[] grid;
	private BoxCollider[] gridBoxCollders;
	public List<Node> Path;
	private Pathfinder finder;
	private int moveIndex;

	private NavMeshAgent agent;
	private LastPlayerSighting lastPlayerSighting;
	private Timer timeTick;
	private LineRenderer PathLine;
	public GameObject start;
	public GameObject target;
	private GameObject player;

	private bool useRandomTarget;

	// Use this for initialization
	void Start ()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		timeTick = new Timer();
		timeTick.SetSpeed(1.0f);
		grid = GameObject.FindGameObjectsWithTag("GridSegment");
		gridBoxCollders = new BoxCollider[grid.Length];

		for (int i = 0; i < grid.Length; i++)
		{
			gridBoxCollders[i] = grid[i].GetComponent<BoxCollider>();
		}

		lastPlayerSighting = GameObject.FindGameObjectWithTag("GameController").GetComponent<LastPlayerSighting>();
		finder = new Pathfinder();
		agent = GetComponent<NavMeshAgent>();
		PathLine = GetComponent<LineRenderer>();
		PathLine.enabled = true;
		Path = null;
		useRandomTarget = false;
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.F10) && PathLine.enabled)
			PathLine.enabled = false;
		else if (Input.GetKeyDown (KeyCode.F10) && !PathLine.enabled)
			PathLine.enabled =true;

		// Turning costs off zeroes only this enemy's current path cells; costs from other enemies'
		// paths remain.
		if (Input.GetKeyDown (KeyCode.F11) && finder.useAdditionalCosts)
		{
			finder.useAdditionalCosts = false;
			for (int i = 0; i < Path.Count; i++)
			{
				Path[i].m_additionalcost = 0;
			}
		}
		else if (Input.GetKeyDown (KeyCode.F11) && !finder.useAdditionalCosts)
			finder.useAdditionalCosts = true;


		if (Input.GetKeyDown (KeyCode.F12) && !useRandomTarget)
			useRandomTarget = true;
		else if (Input.GetKeyDown (KeyCode.F12) && useRandomTarget)
			useRandomTarget = false;

		DrawPath();
		
		//reset players last position.
		if (transform.position == lastPlayerSighting.position || Vector3.Distance(transform.position, lastPlayerSighting.position) < 4.5f)
		{
			//reset player sighting
			lastPlayerSighting.position = lastPlayerSighting.resetPosition;
		}
		
		//set a new target when free to
		if (lastPlayerSighting.position == lastPlayerSighting.resetPosition)
		{			
			// Path is null only before the first plan; afterwards a new target is chosen once the
			// agent is within 4.5 units of the last cell.
			if (Path == null)
			{
				SetTarget(FindTargetSegment());
			}
			else if (Path.Count == 0 || Vector3.Distance(transform.position, Path[Path.Count - 1].gameObject.transform.position) < 4.5f)
			{
				if (!useRandomTarget)
					SetTarget(FindTargetSegment());
				else
					SetTarget(FindRandomTarget());
			}
		}


		Move();
	}

	/// <summary>
	/// The first segment seeds the search without a walkable check; later ones replace it only when
	/// closer and walkable.
	/// </summary>
	GameObject FindPlayerSegment()
	{
		GameObject closesetSegment = null;

		for (int i = 0; i < grid.Length; i++)
		{
			if (closesetSegment == null)
				closesetSegment = grid[i];

			//setting target for last player sighting.
			if (Vector3.Distance(lastPlayerSighting.position, grid[i].transform.position) < 
			    Vector3.Distance(lastPlayerSighting.position, closesetSegment.transform.position) && grid[i].GetComponent<Node>().walkable)
			{
				closesetSegment = grid[i];
			}
		}
		return closesetSegment;
	}

	/// <summary>
	/// Same rule as FindPlayerSegment, measured from this enemy.
	/// </summary>
	GameObject FindStartSegment()
	{
		GameObject closesetSegment = null;
		
		for (int i = 0; i < grid.Length; i++)
		{
			if (closesetSegment == null)
				closesetSegment = grid[i];
			
			if (Vector3.Distance(transform.position, grid[i].transform.position) < 
			    Vector3.Distance(transform.position, closesetSegment.transform.position) && grid[i].GetComponent<Node>().walkable)
			{
				closesetSegment = grid[i];
			}
		}
		return closesetSegment;
	}

	/// <summary>
	/// Scores walkable, unclaimed segments as m_rateing plus m_playerUseage, with ties going to the
	/// nearer one. The winner's Node.moveTarget claims it until SetTarget releases it. This is a
	/// separate flag from the Grid.m_moveTarget that EnemyAI uses.
	/// </summary>
	GameObject FindTargetSegment()
	{
		GameObject highestRatedSegment = null;
		float highestRateing = -1.0f;

		for (int i = 0; i < grid.Length; i++)
		{
			float checkingRateing = grid[i].GetComponent<Grid> ().m_rateing + grid [i].GetComponent<Grid> ().m_playerUseage;
			
			Node checkingNode = grid[i].GetComponent<Node>();

			if(checkingNode.walkable && !checkingNode.moveTarget)
			{
				if (highestRatedSegment == null)
				{
					highestRatedSegment = grid[i];
					highestRateing = checkingRateing;
				}
				else if (highestRateing < checkingRateing)
				{
					highestRatedSegment = grid[i];
					highestRateing = checkingRateing;
				}
				else if (highestRateing == checkingRateing &&
				         Vector3.Distance (transform.position, grid[i].transform.position) <
				         Vector3.Distance (transform.position, highestRatedSegment.transform.position))
				{
					highestRatedSegment = grid[i];
					highestRateing = checkingRateing;
				}
			}
		}

		highestRatedSegment.GetComponent<Node>().moveTarget = true;
		return highestRatedSegment;
	}

	GameObject FindRandomTarget()
	{
		int i = Random.Range(0, grid.Length);

		GameObject end = null;
		// Redraws until a walkable segment turns up, so at least one must exist; the result is not
		// claimed.
		while (end == null)
		{
			if (grid [i].GetComponent<Node> ().walkable)
			{
				end = grid[i];
			}
			else
			{
				i = Random.Range(0, grid.Length);
			}
		}

		return end;
	}

	public void SetTarget(GameObject newtarget)
	{
		// Undoes the old path: subtracts the amounts TraceBackPath added and releases the claim on
		// its last cell.
		if (Path != null)
		{
			if (finder.useAdditionalCosts)
			{
				for (int i = 0; i < Path.Count; i++)
				{
					Path [i].m_additionalcost -= 500 / (Path.Count - i);
				}
			}

			Path[Path.Count - 1].moveTarget = false;
		}
	
		target = newtarget;
		start = FindStartSegment ();
		Path = null;
		finder.foundTarget = false;
		finder.SetDestenation(start, newtarget);
		finder.PathFind();
		Path = finder.TraceBackPath();

		// Index 0 is the start cell under the enemy, so movement begins at 1 unless the path has a
		// single cell.
		if (Path.Count == 1)
			moveIndex = 0;
		else
			moveIndex = 1;
	}

	void Move()
	{
		if (Path != null && Path.Count > 0)
		{
			// Advances within 4.5 units of the current cell, never past the last one.
			if (Vector3.Distance(transform.position, Path[moveIndex].gameObject.transform.position) < 4.5f && moveIndex != Path.Count - 1)
			{
				moveIndex++;
			}

			agent.destination = Path[moveIndex].gameObject.transform.position;
		}

		if (Vector3.Distance(transform.position, player.transform.position) < 6.0f)
		{
			agent.destination = player.transform.position;
		}

		// Capture within 2.5 units reloads the level.
		if (Vector3.Distance(transform.position, player.transform.position) < 2.5f)
			Application.LoadLevel("Test");
	} 

	public void ChasePlayer()
	{
		SetTarget(FindPlayerSegment());
	}

	void DrawPath()
	{
		if (Path != null && Path.Count > 0)
		{
			PathLine.SetVertexCount(Path.Count);
			for (int i = 0; i < Path.Count; i++)
			{
				PathLine.SetPosition(i, Path[i].transform.position + new Vector3 (0, 1.5f, 0));
			}
		}
	}
}
