// Stand-in for the parts of the Unity engine that the game's scripts and the example host use.
// Unity is not rebuilt here: Engine runs plain frames of 1/60 s (Start, Update, coroutines, invokes,
// Destroy at the frame's end, scene loads), and physics, drawing and sound only stand in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here, the rotation is ignored and child objects are
			// not copied, while Unity copies any Object with its whole hierarchy and applies the
			// rotation.
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			foreach (var component in source.components.Skip(1))
				copy.components.Add(component.CopyTo(copy));
			copy.transform.position = position;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Only a GameObject can be passed here and no OnDestroy is called, while Unity also
			// destroys single components and sends OnDestroy.
			Engine.doomed.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Engine.kept.Add((GameObject)target);
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// No Awake or OnEnable runs here, while Unity calls them at once when the component is
			// added to an active object.
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			// No OnEnable or OnDisable is sent here, unlike Unity.
			activeSelf = value;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public string name => gameObject.name;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CopyTo(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;
		public Transform root => parent == null ? this : parent.root;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(new Engine.Routine { owner = this, body = routine });
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)Engine.Call(this, methodName));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Repeat { owner = this, method = methodName, next = Engine.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}

		internal override Component CopyTo(GameObject owner)
		{
			var copy = (MonoBehaviour)base.CopyTo(owner);
			copy.started = false;
			return copy;
		}
	}

	public class Collider : Component
	{
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddForce(Vector3 force)
		{
			// The force goes straight into velocity and nothing moves the body, while Unity's
			// default force mode scales it by the time step and the mass and moves the body each
			// physics step.
			velocity = velocity + force;
		}
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			flags[name] = value;
		}

		public bool GetBool(string name)
		{
			return flags.TryGetValue(name, out var value) && value;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		double end;
		public bool isPlaying => Engine.realTime < end;

		public void Play()
		{
			end = Engine.realTime + clip.length;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == "MainCamera")?.GetComponent<Camera>();

		// The camera looks along +z; the viewport's centre (0.5, 0.5) is straight ahead.
		public Ray ViewportPointToRay(Vector3 position)
		{
			var direction = new Vector3(position.x - 0.5f, position.y - 0.5f, 1);
			direction.Normalize();
			return new Ray(transform.position, direction);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
	}

	// No physics scene is rebuilt: a ray hits nothing.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			return false;
		}
	}

	// Nothing is drawn.
	public static class Debug
	{
		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color red => new Color { r = 1, a = 1 };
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

		public void Normalize()
		{
			var length = (float)Math.Sqrt(x * x + y * y + z * z);
			this = length > 1e-5f ? this * (1 / length) : new Vector3(0, 0, 0);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public static class Time
	{
		public static float timeScale = 1;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	// Values last for the run; nothing is written to disk.
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();

		public static int GetInt(string key)
		{
			return values.TryGetValue(key, out var value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}
	}

	public static class Application
	{
		public static int loadedLevel;

		// The scene loads at the end of the frame, as in Unity.
		public static void LoadLevel(int index)
		{
			Engine.pending = index;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}

	/// <summary>
	/// Does what the Unity player does around the scripts: frames, coroutines, invokes, Destroy and
	/// scene loads. The host hands it the code that builds a scene by index.
	/// </summary>
	public static class Engine
	{
		public const float deltaTime = 1f / 60;
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static double time, realTime;
		internal static int frameCount;
		internal static int? pending;
		internal static readonly List<GameObject> doomed = new List<GameObject>(), kept = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Repeat> invokes = new List<Repeat>();
		static Action<int> build;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double until;
		}

		internal class Repeat
		{
			public MonoBehaviour owner;
			public string method;
			public double next;
			public float rate;
		}

		public static void Reset(Action<int> buildScene)
		{
			objects.Clear();
			doomed.Clear();
			kept.Clear();
			routines.Clear();
			invokes.Clear();
			PlayerPrefs.values.Clear();
			ChartboostSDK.Chartboost.cached.Clear();
			Advertisements.Advertisement.initialized = false;
			Time.timeScale = 1;
			time = realTime = frameCount = 0;
			pending = null;
			build = buildScene;
		}

		public static void Load(int level)
		{
			foreach (var o in objects.Where(o => !kept.Contains(o.transform.root.gameObject)).ToList())
				Remove(o);
			Application.loadedLevel = level;
			build(level);
		}

		public static void Frame()
		{
			frameCount++;
			var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (var behaviour in live.Where(b => b.enabled && !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			foreach (var behaviour in live.Where(b => b.enabled && b.gameObject.activeInHierarchy))
				Call(behaviour, "Update");
			time += deltaTime * Time.timeScale;
			realTime += deltaTime;
			foreach (var routine in routines.Where(r => r.frame < frameCount && r.until <= time + 1e-6).ToList())
			{
				routines.Remove(routine);
				Resume(routine);
			}
			foreach (var repeat in invokes.Where(i => i.next <= time + 1e-6).ToList())
			{
				repeat.next += repeat.rate;
				Call(repeat.owner, repeat.method);
			}
			foreach (var o in doomed.ToList())
				Remove(o);
			doomed.Clear();
			if (pending is int level)
			{
				pending = null;
				Load(level);
			}
		}

		// A script's exception is printed and the frame goes on, as Unity logs it.
		public static object Call(object target, string method, params object[] args)
		{
			try
			{
				return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
				return null;
			}
		}

		internal static void Resume(Routine routine)
		{
			if (!routine.body.MoveNext())
				return;
			routine.frame = frameCount;
			routine.until = time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
			routines.Add(routine);
		}

		static void Remove(GameObject o)
		{
			objects.Remove(o);
			routines.RemoveAll(r => r.owner.gameObject == o);
			invokes.RemoveAll(i => i.owner.gameObject == o);
			foreach (var child in objects.Where(c => c.transform.parent == o.transform).ToList())
				Remove(child);
		}
	}
}

namespace UnityEngine.UI
{
	public class Slider : Behaviour
	{
		float current;

		// Kept within 0 and 1, as Unity's slider keeps it within its range.
		public float value
		{
			get => current;
			set => current = Math.Clamp(value, 0f, 1f);
		}
	}
}
