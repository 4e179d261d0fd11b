// Stand-in for the Unity engine: only the members that the game and its host call. It draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static readonly Vector2 zero;
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static readonly Vector3 zero, one = new Vector3(1, 1, 1), forward = new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static readonly Quaternion identity;
	}

	public struct Rect
	{
		public float height;
	}

	public static class Mathf
	{
		public static float Sin(float f) => (float)Math.Sin(f);
		public static int Max(int a, int b) => Math.Max(a, b);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float deltaTime = .02f, fixedDeltaTime = .02f;
	}

	public static class Screen
	{
		public static int height = 480;
	}

	public static class Input
	{
		public static bool mouseDown;
		public static Vector3 mousePosition;
		public static bool GetMouseButton(int button) => button == 0 && mouseDown;
	}

	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, int> Read() => File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int v) ? v : defaultValue;

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class Object
	{
		public string name;

		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<object, object>();
			Clone(original as GameObject ?? ((Component)original).gameObject, map);
			foreach (MonoBehaviour c in map.Values.OfType<MonoBehaviour>())
				foreach (FieldInfo f in c.GetType().GetFields())
					if (f.GetValue(c) is Object v && map.ContainsKey(v))
						f.SetValue(c, map[v]);
			return (Object)map[original];
		}

		static GameObject Clone(GameObject original, Dictionary<object, object> map)
		{
			var clone = new GameObject(original.name) { tag = original.tag };
			clone.SetActive(original.activeSelf);
			clone.transform.localPosition = original.transform.localPosition;
			map[original] = clone;
			map[original.transform] = clone.transform;
			foreach (Component c in original.components)
			{
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, map).transform.parent = clone.transform;
			return clone;
		}

		/// <summary>
		/// Unlike Unity, which destroys objects at the end of the frame and also accepts
		/// components, this stub needs a GameObject. It deactivates and detaches it at once.
		/// </summary>
		public static void Destroy(Object o)
		{
			var g = (GameObject)o;
			g.SetActive(false);
			g.transform.parent = null;
			GameObject.all.Remove(g);
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public string tag;
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// SetActive only flips the flag here, while Unity also calls OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		/// <summary>
		/// Awake runs even on an inactive object, unlike Unity, which holds it back until the
		/// object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			Send(c, "Awake", null);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components)
				Send(c, methodName, value);
		}

		static void Send(Component c, string methodName, object value)
		{
			MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component { }

	public class Transform : Component
	{
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion rotation;
		public readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		/// <summary>
		/// World position only adds the parents' local positions, ignoring rotation and scale,
		/// unlike Unity.
		/// </summary>
		public Vector3 position => parent == null ? localPosition : parent.position + localPosition;

		/// <summary>
		/// Angles just add up and are never wrapped, so z can go negative. Unity reports
		/// eulerAngles between 0 and 360.
		/// </summary>
		public void Rotate(Vector3 axis, float angle) => rotation.eulerAngles = rotation.eulerAngles + axis * angle;
	}

	public class Camera : Component
	{
		public Rect rect = new Rect { height = 1 };
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Component { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;
		internal List<BoxCollider2D> touching = new List<BoxCollider2D>();
	}

	public static class Physics2D
	{
		public static Vector2 gravity;

		/// <summary>
		/// Unlike Unity's solver, this only moves boxes that have a Rigidbody2D and tests
		/// axis-aligned overlap. Nothing collides or is pushed back, and only the moving box hears
		/// OnTriggerEnter2D.
		/// </summary>
		public static void Simulate(float step)
		{
			List<BoxCollider2D> boxes = GameObject.all.Where(g => g.activeInHierarchy)
				.Select(g => g.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();
			foreach (BoxCollider2D box in boxes)
			{
				Rigidbody2D body = box.rigidbody2D;
				if (body == null)
					continue;
				body.velocity = (Vector3)body.velocity + (Vector3)gravity * step;
				box.transform.localPosition = box.transform.localPosition + (Vector3)body.velocity * step;
				List<BoxCollider2D> now = boxes.Where(other => other != box && Overlap(box, other)).ToList();
				foreach (BoxCollider2D other in now.Except(box.touching))
					box.gameObject.SendMessage("OnTriggerEnter2D", other);
				box.touching = now;
			}
		}

		static bool Overlap(BoxCollider2D a, BoxCollider2D b) =>
			Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < a.size.x + b.size.x
			&& Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < a.size.y + b.size.y;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume;
		/// <summary>
		/// Delay and volume are ignored; the stub only prints the clip name.
		/// </summary>
		public void PlayDelayed(float delay) => Console.WriteLine("[sound] " + clip.name);
	}
}
