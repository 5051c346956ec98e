// A stand-in for the Unity engine: rendering state, input, time, logging, levels and the GUI, as the scripts use them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material
	{
		public Color color;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] points = new Vector3[0];	// Read by the host, as the screen would show the line.

		public void SetVertexCount(int count)
		{
			Array.Resize(ref points, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			points[index] = position;
		}
	}

	public enum KeyCode
	{
		W, A, S, D, UpArrow, DownArrow, RightArrow, LeftArrow, Escape, F7, F8, F10, F11, F12
	}

	public static class Input
	{
		private static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_heldBefore = new HashSet<KeyCode>();

		// Set by the player loop each frame from the keys the host holds.
		internal static void Hold(KeyCode[] keys)
		{
			s_heldBefore = s_held;
			s_held = new HashSet<KeyCode>(keys);
		}

		public static bool GetKey(KeyCode key)
		{
			return s_held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_held.Contains(key) && !s_heldBefore.Contains(key);
		}
	}

	public static class Time
	{
		internal static int s_frame;

		public static int frameCount { get { return s_frame; } }
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedTime { get { return s_frame * deltaTime; } }
	}

	public static class Random
	{
		private static System.Random s_random = new System.Random();

		public static int Range(int min, int max)
		{
			return s_random.Next(min, max);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		// Unity's editor pause: there is no editor here, so it is only noted.
		public static void Break()
		{
			Console.WriteLine("Debug.Break: no editor to pause.");
		}
	}

	public static class Application
	{
		internal static string s_levelToLoad;
		internal static bool s_quit;

		public static bool isLoadingLevel { get { return s_levelToLoad != null; } }

		public static void Quit()
		{
			s_quit = true;
		}

		// The level loads at the end of this frame.
		public static void LoadLevel(string name)
		{
			s_levelToLoad = name;
		}
	}

	public static class GUI
	{
		public static void Label(Rect position, string text)
		{
			PlayerLoop.labels.Add(text);
		}
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
	}
}
