/*
 * Steers an enemy with a NavMeshAgent using shared scene state: the Grid ratings on GridSegment
 * objects, the waypoint groups held by WayPoints, and the global LastPlayerSighting. Awake caches
 * these references once, so the grid array holds only the segments present at that moment.
 * Patrolling claims the waypoint group nearest the top-rated segment and cycles through it.
 * Sweeping and MoveToHighestRateing hop between top-rated segments, flagging each as a move target
 * so GetGridSegment(true) passes over it. Chasing gives up the held group and heads for the last
 * sighting.
 */
using UnityEngine; //add to enemyAI

public class EnemyAI : MonoBehaviour
{
	public float patrolSpeed = 25f;
	public Transform[] patrolWayPoints;
	
	private WayPoints wayPoints;
	private EnemySight enemySight;
	private NavMeshAgent nav;
	private Transform player;
	private LastPlayerSighting lastPlayerSighting;
	private int wayPointIndex;
	private int m_WayPointGroupNumber;
	private GameObject GridSegment;
	private Grid GridTarget;
	private Timer m_changeWaypointTimer;
	private Seaker seaker;
	private GameObject[] gridSegments;
	private Grid[] grid;

	void Awake()
	{
		seaker = GetComponent<Seaker>();
		enemySight = GetComponent<EnemySight>();
		nav = GetComponent<NavMeshAgent>();
		player = GameObject.FindGameObjectWithTag("Player").transform;
		lastPlayerSighting = GameObject.FindGameObjectWithTag("GameController").GetComponent<LastPlayerSighting>();
		wayPoints = GameObject.FindGameObjectWithTag("GameController").GetComponent<WayPoints>();
		gridSegments = GameObject.FindGameObjectsWithTag("GridSegment");

		grid = new Grid[gridSegments.Length];

		for (int i = 0; i < grid.Length; i++)
		{
			grid[i] = gridSegments[i].GetComponent<Grid>();
		}

		GridTarget = null;

		wayPointIndex = 0;
		// -1 means no waypoint group is held; SetWayPoints replaces it with a group index, and
		// Chasing checks it before freeing.
		m_WayPointGroupNumber = -1;

		m_changeWaypointTimer = new Timer();
		m_changeWaypointTimer.SetSpeed(40.0f);
	}

	void Update ()
	{
	}

	/// <summary>
	/// Clears the old segment's move-target flag before picking the next one, so the old segment
	/// becomes selectable again; the new segment is then handed to the Seaker as its path target.
	/// </summary>
	void MoveToHighestRateing()
	{
		nav.speed = patrolSpeed;
		
		if (GridTarget == null)
		{
			GridTarget = GetGridSegment(true);
			GridTarget.SetMoveTarget(true);
			seaker.SetTarget(GridTarget.gameObject);
		}
		else
		{
			GridTarget.SetMoveTarget(false);
			GridTarget = GetGridSegment(true);
			GridTarget.SetMoveTarget(true);
			seaker.SetTarget(GridTarget.gameObject);
		}
	}
	void Chasing()
	{
		//reset waypoints if room not already blocked.
		wayPointIndex = 0;
		// Gives the held group back to WayPoints so another enemy can claim it; clearing
		// patrolWayPoints makes the next Patrolling call choose a group afresh.
		if (m_WayPointGroupNumber != -1)
			wayPoints.FreeWaypoints(m_WayPointGroupNumber);
		if (patrolWayPoints != null)
			patrolWayPoints = null;

		// Once within 1.5 units of the sighting, the position is set back to resetPosition, which
		// the other scripts read as no active sighting.
		nav.destination = lastPlayerSighting.position;

		//check if reached last sighting
		if (transform.position == lastPlayerSighting.position || Vector3.Distance(transform.position, lastPlayerSighting.position) < 1.5f)
		{
			Debug.Log("reached last sighting");
			//reset player sighting
			lastPlayerSighting.position = lastPlayerSighting.resetPosition;
			Debug.Log("reset sight position");
			
			Debug.Log("waypoints set");
		}
	}
	void Patrolling()
	{
		if (patrolWayPoints == null || patrolWayPoints.Length == 0)
		{
			SetWayPoints();
		}

		nav.speed = patrolSpeed;
		// Counts as arrived when x and z match or the enemy is within 5 units. A nearby hot
		// segment then takes priority; otherwise the index wraps after the last waypoint, so with
		// 4 waypoints it goes 2, 3, 0.
		if (transform.position.x == nav.destination.x && transform.position.z == nav.destination.z ||
		    Vector3.Distance(transform.position, nav.destination) < 5.0f)
		{
			if (GetNearSegment() != null)
				nav.destination = GetNearSegment().transform.position;
			else if (wayPointIndex == patrolWayPoints.Length - 1)
			{
				wayPointIndex = 0;
				
				nav.destination = patrolWayPoints[wayPointIndex].position;
			}
			else
			{
				wayPointIndex++;
				nav.destination = patrolWayPoints[wayPointIndex].position;
			}
		}
	}

	void Sweeping()
	{
		nav.speed = patrolSpeed;

		if (GridSegment == null)
		{
			GridSegment = GetGridSegment(true).gameObject;
			GridSegment.GetComponent<Grid>().SetMoveTarget(true);
			nav.destination = GridSegment.transform.position;

		}


		if (transform.position.x == nav.destination.x && transform.position.z == nav.destination.z ||
		    Vector3.Distance(transform.position, nav.destination) < 4.5f)
		{
			GridSegment.GetComponent<Grid>().SetMoveTarget(false);
			GridSegment = GetGridSegment(true).gameObject;
			GridSegment.GetComponent<Grid>().SetMoveTarget(true);
			nav.destination = GridSegment.transform.position;

		}
	}

	/// <summary>
	/// Returns the last segment, in FindGameObjectsWithTag order, that lies within 25 units of the
	/// current waypoint and is rated at least 5, or null.
	/// </summary>
	GameObject GetNearSegment()
	{
		GameObject[] gridSegment = GameObject.FindGameObjectsWithTag("GridSegment");
		GameObject nearSegment = null;

		for (int i = 0; i < gridSegment.Length; i++)
		{
			if (Vector3.Distance (patrolWayPoints[wayPointIndex].position, gridSegment[i].transform.position) < 25 &&
				gridSegment[i].GetComponent<Grid>().m_rateing >= 5)
			{
				nearSegment = gridSegment[i];
			}
		}
		
		return nearSegment;
	}

	/// <summary>
	/// With isSweeping true, only walkable segments not flagged as move targets qualify; with
	/// false, every segment does. The highest m_rateing wins, and ties go to the nearer segment:
	/// two 6s at 20 and 8 units pick the one at 8. Returns null when nothing qualifies.
	/// </summary>
	Grid GetGridSegment(bool isSweeping)
	{
		Grid returnGird = null;

		for (int i = 0; i < grid.Length; i++)
		{
			if ((grid[i].gameObject.GetComponent<Node>().walkable && !grid[i].GetMoveTarget()) || !isSweeping)
			{
				if (returnGird == null)
					returnGird = grid[i];

				if (returnGird.m_rateing < grid[i].m_rateing)
					returnGird = grid[i];
				else if (returnGird.m_rateing == grid[i].m_rateing &&
				         Vector3.Distance(transform.position, grid[i].gameObject.transform.position) <
				         Vector3.Distance(transform.position, returnGird.gameObject.transform.position))
					returnGird = grid[i];
			}
		}
		
		return returnGird;
	}

	/// <summary>
	/// Two passes over the groups not in wayPointGroupsUsed. The first finds the waypoint nearest
	/// the top-rated segment, with later ties winning because of &lt;=. The second takes the group
	/// holding a waypoint at that position. Blocking the group keeps other enemies off it.
	/// </summary>
	void SetWayPoints()
	{
		GameObject closestWayPoint = null;

		for (int i = 0; i < wayPoints.wayPointsGroup.Length; i++)
		{
			if (!wayPoints.wayPointGroupsUsed.Contains(i))
			{
				for (int j = 0; j < wayPoints.wayPointsGroup[i].Length; j++)
				{
					if (closestWayPoint == null)
						closestWayPoint = wayPoints.wayPointsGroup[i][j].gameObject;

					if (Vector3.Distance (GetGridSegment(false).transform.position, wayPoints.wayPointsGroup[i][j].transform.position) <=
						Vector3.Distance (GetGridSegment(false).transform.position, closestWayPoint.transform.position))
					{
						closestWayPoint = wayPoints.wayPointsGroup[i][j].gameObject;
					}
				}
			}
		}

		Debug.Log (this + " closest Waypoint " + closestWayPoint);

		for (int i = 0; i < wayPoints.wayPointsGroup.Length; i++)
		{
			if (!wayPoints.wayPointGroupsUsed.Contains(i))
			{
				for (int j = 0; j < wayPoints.wayPointsGroup[i].Length; j++)
				{
					if (closestWayPoint.transform.position == wayPoints.wayPointsGroup[i][j].transform.position)
					{
						patrolWayPoints = wayPoints.wayPointsGroup[i];
						m_WayPointGroupNumber = i;
					}
				}
			}
		}

		if (m_WayPointGroupNumber != -1)
			wayPoints.BlockWaypoints(m_WayPointGroupNumber);
	}
}
