// A stand-in for the Unity engine: game objects, their components and transforms, as the scripts use them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject
	{
		internal static List<GameObject> s_scene = new List<GameObject>();	// The loaded level, in the order of creation.
		internal List<Component> m_components = new List<Component>();

		public string name;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			s_scene.Add(this);
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			m_components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in m_components)
			{
				if (component is T)
					return (T)component;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return s_scene.Find(gameObject => gameObject.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return s_scene.FindAll(gameObject => gameObject.tag == tag).ToArray();
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return gameObject.renderer; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 forward = Vector3.forward;	// The object's rotation, kept as its forward axis over the flat floor.

		// Moves along the object's own axes, as Unity's default Space.Self.
		public void Translate(Vector3 translation)
		{
			Vector3 right = new Vector3(forward.z, 0, -forward.x);
			position = position + right * translation.x + new Vector3(0, translation.y, 0) + forward * translation.z;
		}
	}
}
