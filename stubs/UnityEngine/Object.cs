// Stand-in for Unity's object model (UnityEngine.Object, Component, Behaviour, MonoBehaviour,
// GameObject, Transform): objects in the running scene, their components and hierarchy, and
// Instantiate. Not Unity: written from the game's calls; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// A live copy of the whole tree, each component with its public fields; then Awake on it.
		public static Object Instantiate(Object original)
		{
			GameObject copy = Copy((GameObject)original, null);
			copy.Awaken();
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			copy.transform.Attach(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component component in source.components)
			{
				if (component is Transform) continue;
				Component clone = (Component)Activator.CreateInstance(component.GetType());
				foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					field.SetValue(clone, field.GetValue(component));
				copy.Add(clone);
			}
			foreach (Transform child in source.transform) Copy(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// As Unity does, a message calls the script's method of that name, private ones too.
		internal void Send(string message, object argument = null)
		{
			MethodInfo method;
			if (!methods.TryGetValue((GetType(), message), out method))
				methods[(GetType(), message)] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Add(transform);
			Engine.Objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Add(component);
			Awaken();
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components)
				if (component is T found) return found;
			return null;
		}

		public void SetActive(bool value)
		{
			active = value;
			Awaken();
		}

		internal void Add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		// Awake, once, on each script of this tree that is active in the hierarchy.
		internal void Awaken()
		{
			if (!activeInHierarchy) return;
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour script && !script.awoken)
				{
					script.awoken = true;
					script.Send("Awake");
				}
			}
			foreach (Transform child in transform) child.gameObject.Awaken();
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		Transform parent_transform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		// The world position: the parent's plus the local one (no parent rotation or scale).
		public Vector3 position
		{
			get { return parent_transform == null ? localPosition : parent_transform.position + localPosition; }
			set { localPosition = parent_transform == null ? value : value - parent_transform.position; }
		}

		// A new parent keeps the world position, as in Unity.
		public Transform parent
		{
			get { return parent_transform; }
			set
			{
				Vector3 world = position;
				Attach(value);
				position = world;
			}
		}

		public Transform root { get { return parent_transform == null ? this : parent_transform.root; } }

		public Transform FindChild(string name)
		{
			return children.Find(child => child.gameObject.name == name);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		internal void Attach(Transform new_parent)
		{
			if (parent_transform != null) parent_transform.children.Remove(this);
			parent_transform = new_parent;
			if (new_parent != null) new_parent.children.Add(this);
		}
	}
}
