using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scripts' jobs, on levels built by the example's level builder and played by the stand-in's player loop.
/// </summary>
public class GameTests
{
	static void Start(params string[] map)
	{
		// Registering under the same name replaces the previous builder, so Play always loads the
		// latest map.
		PlayerLoop.Register("Test", () => Example.Build(map));
		PlayerLoop.Play("Test");
	}

	static void Run(int frames, params KeyCode[] keys)
	{
		// Each Step holds the same keys, so Input.GetKeyDown reports a key only on the first of
		// these frames.
		for (int i = 0; i < frames; i++)
			PlayerLoop.Step(keys);
	}

	static GameObject Find(string tag)
	{
		return GameObject.FindGameObjectWithTag(tag);
	}

	static GameObject Segment(int column, int row)
	{
		// Segments sit 10 units apart, with columns along +x and rows along -z, so Segment(2, 1)
		// must be exactly at (20, 0, -10). If no segment matches, Array.Find gives null and the
		// callers that follow it throw.
		return Array.Find(GameObject.FindGameObjectsWithTag("GridSegment"), segment => segment.transform.position == new Vector3(10 * column, 0, -10 * row));
	}

	static Node NodeAt(int column, int row)
	{
		return Segment(column, row).GetComponent<Node>();
	}

	static Grid GridAt(int column, int row)
	{
		return Segment(column, row).GetComponent<Grid>();
	}

	static LastPlayerSighting Sighting()
	{
		return Find("GameController").GetComponent<LastPlayerSighting>();
	}

	static Node PathEnd(GameObject enemy)
	{
		List<Node> path = enemy.GetComponent<Seaker>().Path;
		// An empty path makes the index -1 and throws.
		return path[path.Count - 1];
	}

	// As Seaker.SetTarget runs the Pathfinder.
	static List<Node> FindPath(Pathfinder finder, int fromColumn, int fromRow, int toColumn, int toRow)
	{
		// Cleared first, so a reused finder, as in the cost test, starts a new search and not one
		// that is already finished.
		finder.foundTarget = false;
		finder.SetDestenation(Segment(fromColumn, fromRow), Segment(toColumn, toRow));
		finder.PathFind();
		return finder.TraceBackPath();
	}

	[Fact]
	public void PlayerMovesWithTheKeysAt25UnitsASecond()
	{
		Start("...", ".P.", "...");
		Transform player = Find("Player").transform;
		// 10 frames of 0.02 s at 25 units a second give 5 units, so the player moves from z -10 to
		// -5.
		Run(10, KeyCode.W);
		Assert.Equal(new Vector3(10, 1, -5), player.position);
		Run(20, KeyCode.DownArrow);
		Assert.Equal(new Vector3(10, 1, -15), player.position);
		Run(10, KeyCode.D);
		Assert.Equal(new Vector3(15, 1, -15), player.position);
		Run(20, KeyCode.LeftArrow);
		Assert.Equal(new Vector3(5, 1, -15), player.position);
	}

	[Fact]
	public void SegmentsLinkToTheirNeighboursButNotUnderAWall()
	{
		Start("...", ".#.", "...");
		// The segment west of the wall, at column 0, row 1.
		Node west = NodeAt(0, 1);
		Assert.Same(NodeAt(0, 0), west.North);
		Assert.Same(NodeAt(0, 2), west.South);
		Assert.Null(west.East);
		Assert.Null(west.West);
		Assert.Null(NodeAt(1, 0).South);
		Assert.Same(NodeAt(0, 1), NodeAt(1, 1).West);
	}

	[Fact]
	public void PathTakesTheGapAroundTheWallOverLinkedSegments()
	{
		Start(".#.", ".#.", "...");
		// Around the wall in column 1 the path runs (0,0), (0,1), (0,2), (1,2), (2,2), (2,1),
		// (2,0), so it has 7 nodes and includes both ends.
		List<Node> path = FindPath(new Pathfinder(), 0, 0, 2, 0);
		Assert.Equal(7, path.Count);
		Assert.Same(NodeAt(0, 0), path[0]);
		Assert.Same(NodeAt(1, 2), path[3]);
		Assert.Same(NodeAt(2, 0), path[6]);
		// Each step must be one of the previous node's four links.
		for (int i = 1; i < path.Count; i++)
			Assert.Contains(path[i], new[] { path[i - 1].North, path[i - 1].East, path[i - 1].South, path[i - 1].West });
	}

	[Fact]
	public void AdditionalCostsSpreadLaterPathsAndAnUnreachableTargetIsAPathOfItself()
	{
		Start("...", ".#.", "...");
		Pathfinder finder = new Pathfinder();
		List<Node> first = FindPath(finder, 0, 0, 2, 2);
		Assert.All(first, node => Assert.True(node.m_additionalcost > 0));
		// Both ways around the wall are 5 nodes long, so the second search is expected to take the
		// other corner at index 2.
		List<Node> second = FindPath(finder, 0, 0, 2, 2);
		Assert.Equal(5, second.Count);
		Assert.NotSame(first[2], second[2]);

		// A cheaper way to a segment already open replaces its cost: the path keeps off the dearer segment.
		Start(".....", ".....", "...#.");
		NodeAt(2, 0).m_additionalcost = 65;
		NodeAt(1, 1).m_additionalcost = 15;
		Assert.DoesNotContain(NodeAt(2, 0), FindPath(new Pathfinder(), 0, 0, 4, 2));

		Start(".#.", ".#.");
		// Column 1 is walled in both rows, so (2,0) cannot be reached from (0,0).
		Assert.Equal(new[] { NodeAt(2, 0) }, FindPath(new Pathfinder(), 0, 0, 2, 0));
	}

	[Fact]
	public void EnemySeesThePlayerInFrontAndStoresTheSighting()
	{
		Start("..P..", ".....", "..E..");
		Run(2);
		Assert.Equal(Find("Player").transform.position, Sighting().position);
	}

	[Fact]
	public void EnemyDoesNotSeeThroughAWallOrBehindItself()
	{
		Start("..P..", "..#..", "..E..");
		Run(2);
		Assert.Equal(Sighting().resetPosition, Sighting().position);

		Start("..E..", ".....", "..P..");
		Run(2);
		Assert.Equal(Sighting().resetPosition, Sighting().position);
	}

	[Fact]
	public void ControllerOrdersEveryEnemyToTheSightingAfter075Seconds()
	{
		Start("..P..", ".....", "..E..", ".....", ".....", "....E");
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		// 0.75 s at 0.02 s a frame is 37.5 frames, so the order is not given after 38 frames and
		// is given after 39.
		Run(38);
		Assert.NotSame(NodeAt(2, 0), PathEnd(enemies[1]));
		Run(1);
		Assert.All(enemies, enemy => Assert.Same(NodeAt(2, 0), PathEnd(enemy)));
	}

	[Fact]
	public void EnemyWalksThePathToTheSegmentOfHighestRatingPlusPlayerUsage()
	{
		Start("E....", "....P");
		GridAt(2, 0).m_rateing = 5;
		GridAt(4, 0).m_rateing = 4;
		// With usage 2, (4,0) scores 6, which beats the 5 of (2,0).
		GridAt(4, 0).m_playerUseage = 2;
		// At the agent's default speed of 3.5, 150 frames of 0.02 s cover 10.5 units along row 0,
		// so x ends between 10 and 11.
		Run(150);
		GameObject enemy = Find("Enemy");
		Assert.Same(Segment(4, 0), enemy.GetComponent<Seaker>().target);
		Assert.Equal(5, enemy.GetComponent<Seaker>().Path.Count);
		Assert.InRange(enemy.transform.position.x, 10, 11);
		Assert.Equal(0, enemy.transform.position.z);

		// A target behind walls is a path of itself, which the enemy heads straight for.
		Start("E#.P");
		GridAt(2, 0).m_rateing = 5;
		Run(1);
		Assert.Equal(Segment(2, 0).transform.position, Find("Enemy").GetComponent<NavMeshAgent>().destination);
	}

	[Fact]
	public void EnemyTakesTheNearestFreeSegmentOnATie()
	{
		Start("....E", "..E.P");
		GridAt(0, 0).m_rateing = 5;
		GridAt(3, 0).m_rateing = 5;
		Run(1);
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		// (3,0) is nearer both enemies, so the enemy that does not take it falls back to (0,0).
		Assert.Same(Segment(3, 0), enemies[0].GetComponent<Seaker>().target);
		Assert.Same(Segment(0, 0), enemies[1].GetComponent<Seaker>().target);
	}

	[Fact]
	public void EnemyClearsANearSightingAndWalksStraightAtANearPlayer()
	{
		Start("E.P");
		Sighting().position = new Vector3(4, 1, 0);
		Run(1);
		Assert.Equal(Sighting().resetPosition, Sighting().position);
		// At 0.5 units a frame, 28 frames move the player from x 20 to x 6, close to the enemy.
		Run(28, KeyCode.A);
		Assert.Equal(Find("Player").transform.position, Find("Enemy").GetComponent<NavMeshAgent>().destination);
	}

	[Fact]
	public void SegmentRatingRisesBy1Every15SecondsUpTo10()
	{
		Start("...");
		GridAt(2, 0).m_rateing = 10;
		// 15 seconds is 750 frames. Segment (0,0) still holds 0 after 740 frames and holds 1 after
		// 760, while (2,0) stays at the cap of 10.
		Run(740);
		Assert.Equal(0, GridAt(0, 0).m_rateing);
		Run(20);
		Assert.Equal(1, GridAt(0, 0).m_rateing);
		Assert.Equal(10, GridAt(2, 0).m_rateing);
	}

	[Fact]
	public void EnemyBodyLowersTheRatingAndThePlayerRaisesItOnlyWhileSighted()
	{
		Start("E...P");
		GridAt(0, 0).m_rateing = 1;
		GridAt(1, 0).m_rateing = 1;
		GridAt(4, 0).m_rateing = 2;
		Run(1);
		// One frame under the enemy takes off 0.5. After two more frames the rating stops at 0 and
		// does not go below it.
		Assert.Equal(0.5f, GridAt(0, 0).m_rateing);
		Run(2);
		Assert.Equal(0, GridAt(0, 0).m_rateing);
		Assert.Equal(1, GridAt(1, 0).m_rateing);
		Assert.Equal(2, GridAt(4, 0).m_rateing);

		// A sighting away from its reset position makes the player's segment rise by 5 a frame:
		// from 2 to 7, then to 10 at the cap.
		Sighting().position = new Vector3(100, 1, 100);
		Run(1);
		Assert.Equal(7, GridAt(4, 0).m_rateing);
		Run(1);
		Assert.Equal(10, GridAt(4, 0).m_rateing);
		// 20 frames at 0.5 units move the player 10 units west, from column 4 into column 3.
		Run(20, KeyCode.A);
		Assert.Equal(1, GridAt(3, 0).m_playerUseage);
		Assert.Equal(0, GridAt(4, 0).m_playerUseage);
	}

	[Fact]
	public void F7ShowsTheSegmentsAndF8SwitchesTheirColourFromRatingToPlayerUsage()
	{
		Start("....");
		float[] ratings = { 1.9f, 2, 7, 7.5f };
		float[] usages = { 1, 0.9f, 5, 4 };
		for (int i = 0; i < 4; i++)
		{
			GridAt(i, 0).m_rateing = ratings[i];
			GridAt(i, 0).m_playerUseage = usages[i];
		}
		Func<Color[]> colours = () => Array.ConvertAll(GameObject.FindGameObjectsWithTag("GridSegment"), segment => segment.renderer.material.color);

		Run(1, KeyCode.F7);
		Assert.True(Segment(0, 0).renderer.enabled);
		// Values just on each side of every colour change pin the bounds. Colours are compared in
		// scene order.
		Assert.Equal(new[] { Color.green, Color.yellow, Color.yellow, Color.red }, colours());
		// An empty frame releases the key, so the next press is a new key-down.
		Run(1);
		Run(1, KeyCode.F8);
		Assert.Equal(new[] { Color.yellow, Color.green, Color.red, Color.yellow }, colours());
		Run(1);
		Run(1, KeyCode.F7);
		Assert.False(Segment(0, 0).renderer.enabled);
	}

	[Fact]
	public void EnemyDrawsItsPathLineAndF10HidesItAndF11ClearsThePathCosts()
	{
		Start("E....", "....P");
		Run(3);
		Seaker seaker = Find("Enemy").GetComponent<Seaker>();
		LineRenderer line = Find("Enemy").GetComponent<LineRenderer>();
		Assert.Equal(2, seaker.Path.Count);
		// Each line point is a path node lifted 1.5 units.
		Assert.Equal(seaker.Path.ConvertAll(node => node.transform.position + new Vector3(0, 1.5f, 0)).ToArray(), line.points);

		Run(1, KeyCode.F10);
		Assert.False(line.enabled);
		Run(1);
		Run(1, KeyCode.F10);
		Assert.True(line.enabled);

		Assert.All(seaker.Path, node => Assert.True(node.m_additionalcost > 0));
		Run(1, KeyCode.F11);
		Assert.All(seaker.Path, node => Assert.Equal(0, node.m_additionalcost));
	}

	[Fact]
	public void CatchLoadsTestAgainShowingTheLastTimeAliveAndEscapeQuits()
	{
		Start("E.P");
		GameObject player = Find("Player");
		string[] before = null;
		// Labels are saved before each step, so once the level reloads, before still holds the
		// last frame's labels. The run is capped at 100 frames.
		for (int i = 0; i < 100 && Find("Player") == player; i++)
		{
			before = PlayerLoop.labels.ToArray();
			PlayerLoop.Step(KeyCode.A);
		}
		Assert.NotSame(player, Find("Player"));
		Assert.StartsWith("Time Alive: ", before[0]);
		Assert.Equal("Last " + before[0], PlayerLoop.labels[1]);

		Run(50);
		// 50 frames of 0.02 s give 1.0 second alive.
		Assert.Equal("Time Alive: 1.0", PlayerLoop.labels[0]);
		Assert.Equal("Last " + before[0], PlayerLoop.labels[1]);
		Assert.False(PlayerLoop.Step(KeyCode.Escape));
	}

	[Fact]
	public void WayPointsGatherTheInspectorGroupsAndMarkThemUsedAndFree()
	{
		Start(".");
		WayPoints wayPoints = Find("GameController").GetComponent<WayPoints>();
		// Each of the 17 inspector fields wayPointsGroup_0 to wayPointsGroup_16 must be the same
		// object as its array entry.
		Assert.Equal(17, wayPoints.wayPointsGroup.Length);
		for (int i = 0; i < 17; i++)
			Assert.Same(typeof(WayPoints).GetField("wayPointsGroup_" + i).GetValue(wayPoints), wayPoints.wayPointsGroup[i]);

		wayPoints.BlockWaypoints(3);
		Assert.True(wayPoints.wayPointGroupsUsed.Contains(3));
		wayPoints.FreeWaypoints(3);
		Assert.False(wayPoints.wayPointGroupsUsed.Contains(3));
	}
}
