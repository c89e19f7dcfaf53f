// Stand-in for the Unity engine: only the members that src/ and the example call. It is not the
// engine: no renderer, sound device, animation or physics simulation. The host (the example or a
// test) builds the scene in code and runs it one frame at a time with Engine.Frame; it sends the
// physics messages itself with GameObject.SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: one call runs one frame.</summary>
	public static class Engine
	{
		class Routine { public IEnumerator steps; public Func<bool> due; }
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static int frame;

		/// <summary>Runs one frame of the given length in real seconds.</summary>
		public static void Frame(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtime += seconds;
			var live = GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in live.Where(b => !b.awoken))
				Wake(b, b.enabled);
			foreach (var b in live.Where(b => b.enabled && b.gameObject.activeSelf && !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			foreach (var b in live.Where(b => b.enabled && b.gameObject.activeSelf && b.started))
				b.Call("Update");
			foreach (var i in invokes.Where(i => Time.time >= i.at).ToList())
			{
				invokes.Remove(i);
				i.owner.Call(i.method);
			}
			foreach (var r in routines.Where(r => r.due()).ToList())
				Step(r);
		}

		internal static void Wake(MonoBehaviour b, bool enable)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				b.Call("Awake");
			}
			if (enable)
				b.Call("OnEnable");
		}

		internal static void Start(IEnumerator steps)
		{
			var r = new Routine { steps = steps };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			if (!r.steps.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			int from = frame;
			if (r.steps.Current is WaitForSeconds w)
			{
				float at = Time.time + w.seconds;
				r.due = () => Time.time >= at;
			}
			else if (r.steps.Current is WaitForSecondsRealtime real)
			{
				float at = Time.realtime + real.seconds;
				r.due = () => Time.realtime >= at;
			}
			else
				r.due = () => frame > from;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.time + time));

		internal static void Clear()
		{
			GameObject.scene.Clear();
			routines.Clear();
			invokes.Clear();
		}
	}

	public class GameObject
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// AddComponent calls no Awake or OnEnable in this stub; they wait for the next
			// Engine.Frame, whereas Unity runs them during AddComponent on an active object.
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			// Neither SetActive(false) nor setting enabled to false calls OnDisable in this stub,
			// unlike Unity, which does.
			bool waking = value && !activeSelf;
			activeSelf = value;
			if (waking)
				foreach (var b in components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
					Engine.Wake(b, true);
		}

		/// <summary>Calls the method, public or not, on each behaviour of this object that has it.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				b.Call(methodName, value);
		}

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.activeSelf && g.tag == tag).ToArray();
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get => on;
			set
			{
				bool waking = value && !on && gameObject.activeSelf;
				on = value;
				if (waking && this is MonoBehaviour b)
					Engine.Wake(b, true);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) => Engine.Start(routine);

		public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

		internal void Call(string name, object value = null)
		{
			var m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WaitForSecondsRealtime
	{
		internal readonly float seconds;
		public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
		internal static float realtime;
	}

	public static class Application
	{
		public static int loadedLevel { get; private set; }

		/// <summary>Clears the scene; the host then builds the scene of the new index.</summary>
		public static void LoadLevel(int index)
		{
			loadedLevel = index;
			Engine.Clear();
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 n => new N.Vector3(x, y, z);

		public static Vector3 zero => default;
		public static Vector3 up => new Vector3(0, 1, 0);
		public float sqrMagnitude => n.LengthSquared();
		public float magnitude => n.Length();
		public Vector3 normalized => magnitude > 1e-5f ? new Vector3(N.Vector3.Normalize(n)) : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.n * d);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		internal Quaternion(N.Quaternion q) => this.q = q;

		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0, 1)));

		/// <summary>The rotation that turns +z to forward with y kept up; identity for a zero vector.</summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			if (forward.sqrMagnitude == 0)
				return identity;
			var f = N.Vector3.Normalize(forward.n);
			var r = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, f));
			var u = N.Vector3.Cross(f, r);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 v) => new Vector3(N.Vector3.Transform(v.n, rotation.q));
	}

	public class Transform : Component
	{
		/// <summary>
		/// position is a plain world position in this stub: moving a parent does not move its
		/// children, unlike Unity.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public Vector3 localPosition
		{
			get => parent == null ? position : position - parent.position;
			set => position = parent == null ? value : parent.position + value;
		}

		/// <summary>Turns by the given degrees about the object's own axes.</summary>
		public void Rotate(float x, float y, float z)
		{
			const float radians = MathF.PI / 180;
			rotation = new Quaternion(rotation.q * N.Quaternion.CreateFromYawPitchRoll(y * radians, x * radians, z * radians));
		}

		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

		/// <summary>Each active Collider is a box at its position sized by its localScale; a box that
		/// holds the origin is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			float nearest = maxDistance;
			var o = new[] { origin.x, origin.y, origin.z };
			var d = direction.normalized;
			var dir = new[] { d.x, d.y, d.z };
			foreach (var c in GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<Collider>()))
			{
				var t = c.transform;
				var low = t.position - t.localScale * 0.5f;
				var high = t.position + t.localScale * 0.5f;
				var lo = new[] { low.x, low.y, low.z };
				var hi = new[] { high.x, high.y, high.z };
				float enter = 0, leave = nearest;
				bool inside = true;
				for (int i = 0; i < 3; i++)
				{
					inside &= o[i] >= lo[i] && o[i] <= hi[i];
					if (dir[i] == 0)
					{
						if (o[i] < lo[i] || o[i] > hi[i])
							leave = -1;
						continue;
					}
					float a = (lo[i] - o[i]) / dir[i], b = (hi[i] - o[i]) / dir[i];
					enter = Math.Max(enter, Math.Min(a, b));
					leave = Math.Min(leave, Math.Max(a, b));
				}
				if (!inside && enter <= leave)
				{
					nearest = enter;
					hitInfo.transform = t;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public class Collider : Component { }

	public class CharacterController : Collider
	{
		public void Move(Vector3 motion) => transform.position += motion;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the process in this stub; Unity's PlayerPrefs keeps them
		/// on disk between runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft }

	public static class Screen
	{
		public static int width = 800, height = 480;
		public static ScreenOrientation orientation;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Mathf
	{
		public static float PingPong(float t, float length)
		{
			float span = length * 2;
			t -= MathF.Floor(t / span) * span;
			return length - Math.Abs(t - length);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color green => new Color { g = 1, a = 1 };
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		/// <summary>
		/// Draws nothing in this stub; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	// Rendering, sound and animation: plain holders, nothing is drawn, played or animated.
	public class Renderer : Component { }
	public class SpriteRenderer : Renderer { }
	public class Material { }

	public class MeshRenderer : Renderer
	{
		public Material sharedMaterial;
	}

	public class Canvas : Behaviour { }

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		/// <summary>No projection here: the point is handed back as it is.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) => position;
	}

	public class AudioClip { }

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		/// <summary>The clips handed to PlayOneShot, in order; with no sound device none is ever playing.</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		public bool isPlaying => false;
		public void PlayOneShot(AudioClip clip) => played.Add(clip);
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Stores nothing in this stub, unlike Unity's Animator, which sets the named parameter.
		/// </summary>
		public void SetBool(string name, bool value) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>Stand-in for the ad network: there is none here, so an ad is ready unless a test says
	/// otherwise, and showing it only logs.</summary>
	public static class Advertisement
	{
		public static bool ready = true;
		public static bool IsReady() => ready;
		public static void Show() => Debug.Log("Advertisement.Show: video ad (no ad network here)");
	}
}
