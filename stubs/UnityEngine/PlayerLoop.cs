// A stand-in for the Unity engine: its player loop, the host part that loads levels and calls the scripts' messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		private static Dictionary<string, Action> s_levels = new Dictionary<string, Action>();
		private static Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
		private static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		public static readonly List<string> labels = new List<string>();	// The GUI labels drawn in the last frame.

		// The host registers the builder of each level under its name.
		public static void Register(string level, Action build)
		{
			s_levels[level] = build;
		}

		// Starts a new game at time 0 on the named level.
		public static void Play(string level)
		{
			Time.s_frame = 0;
			Application.s_quit = false;
			Input.Hold(new KeyCode[0]);
			Load(level);
		}

		// One frame holding the given keys; false once Application.Quit has been called.
		public static bool Step(params KeyCode[] held)
		{
			if (Application.s_quit)
				return false;

			Input.Hold(held);
			Send("FixedUpdate");
			foreach (NavMeshAgent agent in Components<NavMeshAgent>())
			{
				if (agent.enabled)
					agent.Move();
			}
			SendTriggerMessages();
			Send("Update");
			labels.Clear();
			Send("OnGUI");
			if (Application.isLoadingLevel)
				Load(Application.s_levelToLoad);
			Time.s_frame++;
			return !Application.s_quit;
		}

		private static void Load(string level)
		{
			GameObject.s_scene.Clear();
			s_levels[level]();
			Application.s_levelToLoad = null;
			Send("Awake");
			Send("Start");
		}

		internal static List<T> Components<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject gameObject in GameObject.s_scene)
			{
				foreach (Component component in gameObject.m_components)
				{
					if (component is T)
						found.Add((T)component);
				}
			}
			return found;
		}

		private static void Send(string message)
		{
			foreach (MonoBehaviour behaviour in Components<MonoBehaviour>())
			{
				if (behaviour.enabled)
					Invoke(behaviour, message, null);
			}
		}

		// Enter on the first step that two colliders' bounds overlap, Stay on each step after, to both objects.
		private static void SendTriggerMessages()
		{
			List<Collider> colliders = Components<Collider>();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && a.bounds.Intersects(b.bounds))
					{
						string message = s_touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
						touching.Add((a, b));
						SendTrigger(a.gameObject, message, b);
						SendTrigger(b.gameObject, message, a);
					}
				}
			}
			s_touching = touching;
		}

		// A trigger message to every MonoBehaviour of one object, with the other object's collider.
		private static void SendTrigger(GameObject gameObject, string message, Collider other)
		{
			foreach (Component component in gameObject.m_components)
			{
				if (component is MonoBehaviour)
					Invoke((MonoBehaviour)component, message, new object[] { other });
			}
		}

		// Calls a message method found by name, private ones included; one that throws is written out and the loop goes on.
		private static void Invoke(MonoBehaviour behaviour, string message, object[] arguments)
		{
			(Type, string) key = (behaviour.GetType(), message);
			MethodInfo method;
			if (!s_messages.TryGetValue(key, out method))
			{
				method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				s_messages[key] = method;
			}
			if (method == null)
				return;

			try
			{
				method.Invoke(behaviour, arguments);
			}
			catch (TargetInvocationException exception)
			{
				Console.WriteLine(exception.InnerException);
			}
		}
	}
}
