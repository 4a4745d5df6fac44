// A stand-in for the Unity engine, not the engine: only the members that the game's scripts in
// src/ call, and what a host needs to run them (class Engine). Sound, animation and drawing are
// one console line each, headed by the engine's clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's side: prefabs, levels, contacts and the frame loop.
	public static class Engine
	{
		record Routine (MonoBehaviour owner, IEnumerator steps, double due, int frame);

		internal static readonly List<GameObject> objects = new ();
		internal static readonly List<GameObject> doomed = new ();
		internal static int? nextLevel;
		internal static double clock;
		static readonly List<(GameObject, GameObject)> contacts = new ();
		static readonly List<Routine> routines = new ();
		static readonly Dictionary<int, Action> levels = new ();
		static int frame;

		public static IReadOnlyList<GameObject> Objects => objects;

		// An object kept out of the level: no messages, not found by Find, kept through level loads.
		public static GameObject Prefab (string name) => new GameObject (name, false);

		public static void Level (int index, Action build) => levels[index] = build;

		public static void Load (int index)
		{
			objects.Clear ();
			doomed.Clear ();
			contacts.Clear ();
			routines.Clear ();
			nextLevel = null;
			Print ("loaded level " + index);
			levels[index] ();
		}

		// Two objects touch: both get the message in the next frame's physics step.
		public static void Touch (GameObject a, GameObject b) => contacts.Add ((a, b));

		public static void Frame (float seconds)
		{
			frame++;
			Time.deltaTime = seconds;
			// FixedUpdate runs exactly once per frame here, whatever seconds is, where Unity runs
			// it on its own fixed timestep.
			foreach (var script in Scripts (false)) {
				script.started = true;
				script.Send ("Start");
			}
			foreach (var script in Scripts (true))
				script.Send ("FixedUpdate");
			foreach (var (a, b) in contacts.Where (c => objects.Contains (c.Item1) && objects.Contains (c.Item2))) {
				bool trigger = a.GetComponent<Collider> ().isTrigger || b.GetComponent<Collider> ().isTrigger;
				foreach (var (self, other) in new[] { (a, b), (b, a) })
					foreach (var script in self.components.OfType<MonoBehaviour> ().ToList ())
						script.Send (trigger ? "OnTriggerEnter" : "OnCollisionEnter",
							trigger ? other.GetComponent<Collider> () : new Collision (other));
			}
			contacts.Clear ();
			foreach (var script in Scripts (true))
				script.Send ("Update");
			foreach (var routine in routines.Where (r => r.frame < frame && clock + 1e-4 >= r.due).ToList ()) {
				routines.Remove (routine);
				Step (routine.owner, routine.steps);
			}
			foreach (var gone in doomed.Distinct ().Where (objects.Contains).ToList ()) {
				objects.Remove (gone);
				routines.RemoveAll (r => r.owner.gameObject == gone);
				Print ("removed " + gone.name);
			}
			doomed.Clear ();
			if (nextLevel.HasValue)
				Load (nextLevel.Value);
			clock += seconds;
		}

		internal static void Print (string line) => Console.WriteLine ($"{clock,7:F2}  {line}");

		// Runs a coroutine to its next yield, then waits the seconds it yields (0: the next frame).
		internal static void Step (MonoBehaviour owner, IEnumerator steps)
		{
			if (steps.MoveNext ())
				routines.Add (new Routine (owner, steps, clock + ((steps.Current as WaitForSeconds)?.seconds ?? 0), frame));
		}

		static List<MonoBehaviour> Scripts (bool started) =>
			objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).Where (s => s.started == started).ToList ();
	}

	public class Object
	{
		public string name { get; set; }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned: any other Object throws InvalidCastException here,
			// where Unity clones it.
			var source = (GameObject)original;
			var copy = new GameObject (source.name + "(Clone)") { tag = source.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var component in source.components.Skip (1))
				copy.components.Add (component.CopyTo (copy));
			Engine.Print ($"spawned {copy.name} at {position}");
			foreach (var script in copy.components.OfType<MonoBehaviour> ())
				script.Send ("Awake");
			return copy;
		}

		/// <summary>
		/// Passing a component throws InvalidCastException here, where Unity destroys just that
		/// component.
		/// </summary>
		public static void Destroy (Object obj) => Engine.doomed.Add ((GameObject)obj);
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new ();

		public string tag { get; set; } = "Untagged";

		public Transform transform => (Transform)components[0];

		public GameObject (string name) : this (name, true)
		{
		}

		internal GameObject (string name, bool live)
		{
			this.name = name;
			AddComponent<Transform> ();
			if (live)
				Engine.objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add (component);
			if (Engine.objects.Contains (this))
				(component as MonoBehaviour)?.Send ("Awake");
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public static GameObject Find (string name) => Engine.objects.Find (o => o.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		internal Component CopyTo (GameObject owner)
		{
			var copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.Euler (0, 0, 0);
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine (IEnumerator routine) => Engine.Step (this, routine);

		internal void Send (string message, params object[] args) =>
			GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, args);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp (t, 0, 1);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		// Turns z degrees about z, then x about x, then y about y.
		public static Quaternion Euler (float x, float y, float z)
		{
			double half = Math.PI / 360;
			double cx = Math.Cos (x * half), sx = Math.Sin (x * half);
			double cy = Math.Cos (y * half), sy = Math.Sin (y * half);
			double cz = Math.Cos (z * half), sz = Math.Sin (z * half);
			return Unit (cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz,
				cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
		}

		public static Quaternion Lerp (Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp (t, 0, 1);
			return Unit (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
		}

		static Quaternion Unit (double x, double y, double z, double w)
		{
			double n = Math.Sqrt (x * x + y * y + z * z + w * w);
			return new Quaternion { x = (float)(x / n), y = (float)(y / n), z = (float)(z / n), w = (float)(w / n) };
		}
	}

	public static class Mathf
	{
		public static float Sin (float f) => (float)Math.Sin (f);

		public static float Cos (float f) => (float)Math.Cos (f);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }

		/// <summary>
		/// Gives the simulated clock rather than wall time as Unity does, so the value depends only
		/// on the frames run.
		/// </summary>
		public static float realtimeSinceStartup => (float)Engine.clock;
	}

	public static class Debug
	{
		public static void Log (object message) => Engine.Print ($"{message}");
	}

	public class Animator : Component
	{
		static readonly Dictionary<int, string> states = new ();

		public static int StringToHash (string name)
		{
			// Uses string.GetHashCode, which .NET randomizes per process, unlike Unity's hash,
			// which stays the same between runs.
			int hash = name.GetHashCode ();
			states[hash] = name;
			return hash;
		}

		public void SetTrigger (int id) => Engine.Print ($"{gameObject.name} triggers {states[id]}");

		public void Play (string stateName) => Engine.Print ($"{gameObject.name} plays animation {stateName}");
	}

	public class Animation : Component
	{
		public void Play (string animation) => Engine.Print ($"{gameObject.name} plays animation {animation}");
	}

	public class AudioSource : Component
	{
		public void PlayOneShot (AudioClip clip) => Engine.Print ($"{gameObject.name} plays clip {clip.name}");
	}

	public class AudioClip : Object
	{
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class Collision
	{
		public GameObject gameObject { get; }

		internal Collision (GameObject other) => gameObject = other;
	}

	public static class Application
	{
		public static void LoadLevel (int index) => Engine.nextLevel = index;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		string shown;

		public string text {
			get => shown;
			set {
				if (value != shown)
					Engine.Print ($"{gameObject.name} shows {value}");
				shown = value;
			}
		}
	}
}
