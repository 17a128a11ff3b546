// Stand-in for the Unity engine's services: time, the player, input, logging, saved prefs, random.
// No scene content, renderer or device: a host sets isEditor, isMobilePlatform and the input axes.
using System;
using System.IO;
using System.Text.Json;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>A fixed step of game time, not the wall clock, so runs repeat.</summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public class AsyncOperation
	{
		/// <summary>
		/// Here every load is done at once; in Unity isDone turns true only when the load has
		/// finished.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	public static class Application
	{
		public static bool isEditor = false;
		public static bool isMobilePlatform = true;
		public static string loadedLevelName = "";

		public static AsyncOperation LoadLevelAsync(string _name) { return Load(_name, false); }

		public static AsyncOperation LoadLevelAdditiveAsync(string _name) { return Load(_name, true); }

		static AsyncOperation Load(string _name, bool _additive)
		{
			// There is no scene content: the level asked for is noted, and the load is done at once. A level
			// loaded alone first destroys every object that DontDestroyOnLoad did not keep.
			if (!_additive)
				Loop.Destroy(_go => !Loop.s_Kept.Contains(_go));
			loadedLevelName = _name;
			Debug.Log("Level loaded: " + _name + (_additive ? " (additive)" : ""));
			return new AsyncOperation();
		}
	}

	public static class Input
	{
		static Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		public static float GetAxis(string _name)
		{
			float v;
			// In this stub an axis never set reads 0, where Unity throws for an axis missing from
			// its input settings.
			return s_Axes.TryGetValue(_name, out v) ? v : 0;
		}

		/// <summary>Not Unity's: the host moves an axis.</summary>
		public static void SetAxis(string _name, float _value) { s_Axes[_name] = _value; }
	}

	public static class Debug
	{
		public static void Log(object _message) { Console.WriteLine(_message); }
		/// <summary>
		/// Does nothing here; in the Unity editor it pauses play.
		/// </summary>
		public static void Break() { }
	}

	public static class Gizmos
	{
		public static void DrawWireSphere(Vector3 _center, float _radius) { }
	}

	/// <summary>Kept in memory, written to PlayerPrefs.json in the working folder by Save, read back at first use.</summary>
	public static class PlayerPrefs
	{
		public class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		const string c_File = "PlayerPrefs.json";
		static Store s_Store;

		static Store Prefs
		{
			get
			{
				if (s_Store == null)
					s_Store = File.Exists(c_File) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(c_File)) : new Store();
				return s_Store;
			}
		}

		public static bool HasKey(string _key) { return Prefs.Ints.ContainsKey(_key) || Prefs.Strings.ContainsKey(_key); }
		public static int GetInt(string _key) { return GetInt(_key, 0); }
		public static int GetInt(string _key, int _default) { int v; return Prefs.Ints.TryGetValue(_key, out v) ? v : _default; }
		public static void SetInt(string _key, int _value) { Prefs.Ints[_key] = _value; }
		public static string GetString(string _key) { string v; return Prefs.Strings.TryGetValue(_key, out v) ? v : ""; }
		public static void SetString(string _key, string _value) { Prefs.Strings[_key] = _value; }
		public static void DeleteAll() { s_Store = new Store(); }
		public static void Save() { File.WriteAllText(c_File, JsonSerializer.Serialize(Prefs)); }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = (float)(Math.PI / 180);

		public static float Clamp(float _value, float _min, float _max) { return Math.Min(Math.Max(_value, _min), _max); }
		public static int Max(int _a, int _b) { return Math.Max(_a, _b); }
		public static int Min(int _a, int _b) { return Math.Min(_a, _b); }
	}

	public static class Random
	{
		/// <summary>
		/// The fixed seed 0 gives every run the same numbers; Unity seeds its generator differently
		/// each run.
		/// </summary>
		static System.Random s_Random = new System.Random(0);

		public static float Range(float _min, float _max) { return _min + (float)s_Random.NextDouble() * (_max - _min); }

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true) {
					Vector3 v = new Vector3(Range(-1, 1), Range(-1, 1), Range(-1, 1));
					if (v.magnitude <= 1)
						return v;
				}
			}
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 MoveTowards(Vector3 _current, Vector3 _target, float _maxDelta)
		{
			Vector3 d = _target - _current;
			float m = d.magnitude;
			return m <= _maxDelta ? _target : _current + d * (_maxDelta / m);
		}

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float _x, float _y) { x = _x; y = _y; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
	}

	public class Transform : Component
	{
		public Vector3 position;
		/// <summary>Only y, the heading about the up axis in degrees, turns the object.</summary>
		public Vector3 eulerAngles;
		public Transform parent;

		public Vector3 forward { get { return new Vector3((float)Math.Sin(eulerAngles.y * Mathf.Deg2Rad), 0, (float)Math.Cos(eulerAngles.y * Mathf.Deg2Rad)); } }

		public Vector3 InverseTransformDirection(Vector3 _d)
		{
			Vector3 f = forward;
			// Turns by the heading alone, where Unity uses the whole rotation. For example, at
			// heading 90 the world direction (0, 0, 1) becomes (-1, 0, 0).
			return new Vector3(_d.x * f.z - _d.z * f.x, _d.y, _d.x * f.x + _d.z * f.z);
		}

		public void LookAt(Vector3 _target)
		{
			Vector3 d = _target - position;
			// Only the heading turns toward the target, with no pitch as in Unity. A target
			// straight above or below leaves the heading unchanged.
			if (d.x != 0 || d.z != 0)
				eulerAngles.y = (float)(Math.Atan2(d.x, d.z) / Mathf.Deg2Rad);
		}

		/// <summary>
		/// Only stores the parent: the child does not follow it, where Unity moves children with
		/// their parent.
		/// </summary>
		public void SetParent(Transform _parent) { parent = _parent; }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	/// <summary>No physics solver: forces change the velocity and spin, and each frame moves the body by them.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag = 0, angularDrag = 0.05f, maxAngularVelocity = 7;

		/// <summary>Unity's default force mode with mass 1: the force acts over the frame's time.</summary>
		public void AddForce(Vector3 _force) { velocity += _force * Time.deltaTime; }

		public void AddTorque(float _x, float _y, float _z) { angularVelocity += new Vector3(_x, _y, _z) * Time.deltaTime; }

		/// <summary>
		/// No gravity acts on the body, unlike a Unity body with useGravity on, and nothing
		/// collides.
		/// </summary>
		internal void Move()
		{
			velocity = velocity * Math.Max(0, 1 - drag * Time.deltaTime);
			angularVelocity.y = Mathf.Clamp(angularVelocity.y * Math.Max(0, 1 - angularDrag * Time.deltaTime), -maxAngularVelocity, maxAngularVelocity);
			transform.position += velocity * Time.deltaTime;
			transform.eulerAngles.y = (transform.eulerAngles.y + angularVelocity.y * Time.deltaTime / Mathf.Deg2Rad + 360) % 360;
		}
	}

	public class Collider : Component { }

	public class Collision
	{
		public Collider collider;

		public Collision(Collider _collider) { collider = _collider; }

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component { }
}
