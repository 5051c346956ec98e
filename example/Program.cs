/*
 * Loads a grid level from a text map and plays it frame by frame from console commands. Main reads
 * the map file named by the first argument, registers Build as the builder of level "Test" and
 * plays it. Each later input line is either "show", which prints the state through Show, or a
 * frame count followed by key names to hold. Build creates the cells in map order, and Show relies
 * on that order to read the segments back row by row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part that Unity plays from its scene: builds the level "Test" from a text map and plays it from typed key commands.
/// </summary>
public static class Example
{
	/// <summary>
	/// Builds the level from the map's lines, one 10 x 10 cell a character: '.' floor, '#' wall, 'P' the player, 'E' an enemy.
	/// </summary>
	public static void Build(string[] lines)
	{
		for (int row = 0; row < lines.Length; row++)
		{
			for (int column = 0; column < lines[row].Length; column++)
			{
				char cell = lines[row][column];
				// A space, a tab or any other character stops the build with a FormatException
				// that Main reports; the row and column in the message count from 1.
				if (".#PE".IndexOf(cell) < 0)
					throw new FormatException("Unknown map character '" + cell + "' at row " + (row + 1) + ", column " + (column + 1));

				// Columns run along +x and rows along -z, 10 units apart, so row 2, column 3
				// (counted from 0) centres at (30, 0, -20).
				Vector3 centre = new Vector3(10 * column, 0, -10 * row);
				GameObject segment = Create("Segment", "GridSegment", centre);
				BoxCollider box = segment.AddComponent<BoxCollider>();
				box.size = new Vector3(10, 1, 10);
				box.isTrigger = true;
				segment.AddComponent<Renderer>();
				segment.AddComponent<Grid>();
				segment.AddComponent<Node>().walkable = cell != '#';

				if (cell == '#')
				{
					// The wall spans y 0 to 2 and is not a trigger, so raycasts stop at it.
					Create("Wall", "Wall", centre + new Vector3(0, 1, 0)).AddComponent<BoxCollider>().size = new Vector3(10, 2, 10);
				}
				else if (cell == 'P')
				{
					GameObject player = Create("Player", "Player", centre + new Vector3(0, 1, 0));
					player.AddComponent<CapsuleCollider>();
					player.AddComponent<Player_movement>();
				}
				else if (cell == 'E')
				{
					GameObject enemy = Create("Enemy", "Enemy", centre + new Vector3(0, 1, 0));
					enemy.AddComponent<CapsuleCollider>();
					SphereCollider sight = enemy.AddComponent<SphereCollider>();
					// The sight reaches 20 units, which is two cells, and as a trigger it is
					// passed over by raycasts.
					sight.radius = 20;
					sight.isTrigger = true;
					enemy.AddComponent<NavMeshAgent>();
					enemy.AddComponent<LineRenderer>();
					enemy.AddComponent<EnemySight>();
					enemy.AddComponent<Seaker>();
					enemy.AddComponent<EnemyAI>();
				}
			}
		}

		GameObject controller = Create("GameController", "GameController", new Vector3(0, 0, 0));
		controller.AddComponent<LastPlayerSighting>();
		WayPoints wayPoints = controller.AddComponent<WayPoints>();
		// The inspector's arrays, which Unity serializes as empty ones, not null.
		foreach (FieldInfo field in typeof(WayPoints).GetFields())
		{
			if (field.FieldType.IsArray)
				field.SetValue(wayPoints, Array.CreateInstance(field.FieldType.GetElementType(), 0));
		}
		controller.AddComponent<GameControler>();
	}

	static GameObject Create(string name, string tag, Vector3 position)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.tag = tag;
		gameObject.transform.position = position;
		return gameObject;
	}

	static int Main(string[] args)
	{
		string[] map = File.ReadAllLines(args[0]);
		// The builder runs at each load, so a later Application.LoadLevel("Test") rebuilds from
		// the same lines.
		PlayerLoop.Register("Test", () =>
		{
			Console.WriteLine("Level Test loads.");
			Build(map);
		});
		try
		{
			PlayerLoop.Play("Test");
		}
		catch (FormatException exception)
		{
			Console.Error.WriteLine(exception.Message);
			return 1;
		}

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames;
			if (words.Length == 1 && words[0] == "show")
			{
				Show(map);
				continue;
			}
			if (words.Length == 0 || !int.TryParse(words[0], out frames))
			{
				Console.WriteLine("Unknown command: " + line);
				continue;
			}

			List<KeyCode> keys = new List<KeyCode>();
			KeyCode key;
			for (int i = 1; i < words.Length; i++)
			{
				// Names are case-sensitive; a numeric word parses, and IsDefined rejects one
				// outside the enum, such as 99.
				if (!Enum.TryParse(words[i], out key) || !Enum.IsDefined(key))
				{
					Console.WriteLine("Unknown key: " + words[i] + "; the line is skipped.");
					// A bad key cancels the whole line, even after valid keys.
					frames = 0;
					break;
				}
				keys.Add(key);
			}

			// The keys stay held every frame, so GetKeyDown fires only on the first frame, and not
			// at all if the previous line held the same key.
			for (int i = 0; i < frames; i++)
			{
				if (!PlayerLoop.Step(keys.ToArray()))
				{
					Console.WriteLine("Application.Quit: the game ends.");
					return 0;
				}
			}
		}
		return 0;
	}

	// What the screen shows.
	static void Show(string[] map)
	{
		Console.WriteLine("Frame " + Time.frameCount + ", time " + Time.fixedTime.ToString("0.00"));
		Console.WriteLine(string.Join("   ", PlayerLoop.labels));
		Console.WriteLine("Player at " + GameObject.FindGameObjectWithTag("Player").transform.position);
		LastPlayerSighting sighting = GameObject.FindGameObjectWithTag("GameController").GetComponent<LastPlayerSighting>();
		Console.WriteLine(sighting.position == sighting.resetPosition ? "No sighting stored" : "Last sighting at " + sighting.position);
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			LineRenderer line = enemy.GetComponent<LineRenderer>();
			Console.WriteLine("Enemy at " + enemy.transform.position + (line.enabled ? ", path line: " + string.Join(" ", line.points) : ""));
		}

		GameObject[] segments = GameObject.FindGameObjectsWithTag("GridSegment");
		if (segments.Length == 0 || !segments[0].renderer.enabled)
			return;

		// The segments stand in the order of the map's cells.
		int index = 0;
		foreach (string row in map)
		{
			char[] cells = new char[row.Length];
			for (int column = 0; column < row.Length; column++)
			{
				GameObject segment = segments[index++];
				Color colour = segment.renderer.material.color;
				// Any colour other than green or yellow, including the unset default, prints as
				// 'r'.
				cells[column] = !segment.GetComponent<Node>().walkable ? '#' : colour.Equals(Color.green) ? 'g' : colour.Equals(Color.yellow) ? 'y' : 'r';
			}
			Console.WriteLine(new string(cells));
		}
	}
}
