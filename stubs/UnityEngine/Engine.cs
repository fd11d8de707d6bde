// Stand-in for the Unity player's frame loop and 2D physics (Time, Physics2D, Rigidbody2D,
// Collider2D, BoxCollider2D, Collision2D), and Engine, the stand-in's own class (not Unity's) by
// which the host plays Unity's part: the scene's objects, its assets, frames, keys held, sounds
// heard and quitting. Plain axis-aligned boxes; written from the game's calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Every frame is exactly 0.02 s and runs FixedUpdate once before Update, with the same
	/// deltaTime in both. Unity runs a varying number of fixed steps per frame and gives Update the
	/// real frame time.
	/// </summary>
	public static class Engine
	{
		public const float FRAME_TIME = 0.02f;
		const float TOUCHING = 0.001f;

		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly List<string> Heard = new List<string>();
		public static bool Quitting;
		public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
		static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		// A new, empty scene, as at the program's start (PlayerPrefs read again from their file).
		public static void Reset()
		{
			Objects.Clear();
			Heard.Clear();
			contacts.Clear();
			Resources.assets.Clear();
			Input.held.Clear();
			Input.down.Clear();
			PlayerPrefs.values = null;
			Quitting = false;
			Platform = RuntimePlatform.LinuxPlayer;
			Time.time = 0;
		}

		public static void Register(string path, Object asset)
		{
			Resources.assets[path] = asset;
		}

		public static void Press(KeyCode key)
		{
			if (Input.held.Add(key)) Input.down.Add(key);
		}

		public static void Release(KeyCode key)
		{
			Input.held.Remove(key);
		}

		// One frame in Unity's order: Start, FixedUpdate, the physics step, Update.
		public static void Frame()
		{
			Time.deltaTime = FRAME_TIME;
			Time.time += FRAME_TIME;
			List<MonoBehaviour> scripts = Objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour script in scripts)
			{
				if (!script.started && Live(script))
				{
					script.started = true;
					script.Send("Start");
				}
			}
			foreach (MonoBehaviour script in scripts) if (script.started && Live(script)) script.Send("FixedUpdate");
			Step(FRAME_TIME);
			foreach (MonoBehaviour script in scripts) if (script.started && Live(script)) script.Send("Update");
			Input.down.Clear();
		}

		static bool Live(Behaviour behaviour)
		{
			return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static void Step(float time)
		{
			foreach (GameObject o in Objects.ToArray())
			{
				Rigidbody2D body = o.rigidbody2D;
				if (body == null || !o.activeInHierarchy) continue;
				body.velocity += Physics2D.gravity * body.gravityScale * time;
				o.transform.position += (Vector3)(body.velocity * time);
			}

			List<BoxCollider2D> colliders = Objects.Select(o => o.GetComponent<BoxCollider2D>()).Where(c => c != null && Live(c)).ToList();
			HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					BoxCollider2D a = colliders[i], b = colliders[j];
					if (!Live(a) || !Live(b) || (a.rigidbody2D == null && b.rigidbody2D == null)) continue;
					Vector2 overlap = a.Overlap(b);
					if (overlap.x < -TOUCHING || overlap.y < -TOUCHING) continue;
					touching.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger)
					{
						// The response only moves the body out along the shallower axis and zeroes
						// its velocity toward the other box. Unity's 2D solver also weighs mass,
						// friction and bounciness.
						if (a.rigidbody2D != null) a.Push_out(b, overlap);
						else b.Push_out(a, overlap);
					}
					string phase = contacts.Contains((a, b)) ? "Stay2D" : "Enter2D";
					Message(a, b, trigger, phase);
					Message(b, a, trigger, phase);
				}
			}
			foreach ((BoxCollider2D a, BoxCollider2D b) in contacts)
			{
				if (touching.Contains((a, b)) || !Live(a) || !Live(b)) continue;
				Message(a, b, a.isTrigger || b.isTrigger, "Exit2D");
				Message(b, a, a.isTrigger || b.isTrigger, "Exit2D");
			}
			contacts = touching;
		}

		// OnTriggerEnter2D(Collider2D) or OnCollisionEnter2D(Collision2D), and so on, to every script of the object.
		static void Message(BoxCollider2D to, BoxCollider2D other, bool trigger, string phase)
		{
			object argument = trigger ? other : new Collision2D { gameObject = other.gameObject };
			foreach (MonoBehaviour script in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
				if (to.gameObject.activeInHierarchy) script.Send((trigger ? "OnTrigger" : "OnCollision") + phase, argument);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 center;

		// The box in the world, scaled by the object's localScale.
		Vector2 World_center
		{
			get { return new Vector2(transform.position.x + center.x * transform.localScale.x, transform.position.y + center.y * transform.localScale.y); }
		}

		Vector2 Half_size
		{
			get { return new Vector2(Mathf.Abs(size.x * transform.localScale.x) / 2, Mathf.Abs(size.y * transform.localScale.y) / 2); }
		}

		// How deep the two boxes overlap on each axis (negative: the gap between them).
		internal Vector2 Overlap(BoxCollider2D other)
		{
			Vector2 distance = new Vector2(World_center.x - other.World_center.x, World_center.y - other.World_center.y);
			return new Vector2(Half_size.x + other.Half_size.x - Mathf.Abs(distance.x), Half_size.y + other.Half_size.y - Mathf.Abs(distance.y));
		}

		// Moves this collider's body out of the other along the shallower axis, and stops its velocity into it.
		internal void Push_out(BoxCollider2D other, Vector2 overlap)
		{
			Rigidbody2D body = rigidbody2D;
			if (overlap.x < overlap.y)
			{
				float side = World_center.x < other.World_center.x ? -1 : 1;
				transform.position += new Vector3(side * overlap.x, 0, 0);
				if (body.velocity.x * side < 0) body.velocity = new Vector2(0, body.velocity.y);
			}
			else
			{
				float side = World_center.y < other.World_center.y ? -1 : 1;
				transform.position += new Vector3(0, side * overlap.y, 0);
				if (body.velocity.y * side < 0) body.velocity = new Vector2(body.velocity.x, 0);
			}
		}
	}

	public class Collision2D
	{
		/// <summary>
		/// Only gameObject is filled in. Unity's Collision2D also carries the colliders, the
		/// contact points and the relative velocity.
		/// </summary>
		public GameObject gameObject { get; internal set; }
	}
}
