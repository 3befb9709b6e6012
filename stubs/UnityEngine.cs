// Stand-in for the Unity engine (UnityEngine): not the engine, only the members that the game's
// scripts call, plus the Host class through which a host program builds a scene, sets the input
// and runs frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Object
	{
		public string name;

		// A copy of the game object and its components, named as the engine names clones.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject pOriginal = (GameObject)original;
			GameObject pClone = new GameObject(pOriginal.name + "(Clone)");
			pClone.active = pOriginal.active;
			pClone.transform.position = position;
			pClone.transform.localScale = pOriginal.transform.localScale;
			foreach (Component pComponent in pOriginal.components) {
				Component pCopy = (Component)pComponent.MemberwiseCloneComponent();
				pCopy.gameObject = pClone;
				pClone.components.Add(pCopy);
			}
			Host.objects.Add(pClone);
			return pClone;
		}

		public static void Destroy(Object obj)
		{
			Host.objects.Remove(obj as GameObject);
		}
	}

	public class Transform
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public class GameObject : Object
	{
		public bool active = true;
		public Transform transform = new Transform();
		internal List<Component> components = new List<Component>();

		// Not yet in the scene: Host.Add puts it there, as a template (prefab) is not.
		public GameObject(string name) { this.name = name; }

		public Camera camera { get { return GetComponent<Camera>(); } }

		public static GameObject Find(string name)
		{
			return Host.objects.Find(o => o.active && o.name == name);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)components.Find(c => c is T);
		}

		// Creates the component even where its constructor is private.
		public Component AddComponent(Type type)
		{
			Component pComponent = (Component)Activator.CreateInstance(type, true);
			pComponent.gameObject = this;
			components.Add(pComponent);
			return pComponent;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal object MemberwiseCloneComponent() { return MemberwiseClone(); }
	}

	public class MonoBehaviour : Component
	{
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Camera : Component
	{
		public float orthographicSize;

		public static Camera main
		{
			get {
				GameObject pObject = Host.objects.Find(o => o.active && o.camera != null);
				return pObject == null ? null : pObject.camera;
			}
		}

		// Orthographic: 2 x orthographicSize world units to the screen's height, around its centre.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float fUnit = 2 * orthographicSize / Screen.height;
			return new Vector3((position.x - Screen.width / 2f) * fUnit, (position.y - Screen.height / 2f) * fUnit, position.z)
				+ transform.position;
		}
	}

	public class AudioSource : Component
	{
		public bool enabled;

		public void Play()
		{
			if (enabled)
				Host.sounds++;
		}
	}

	public static class iPhoneUtils
	{
		public static void Vibrate() { Host.vibrations++; }
	}

	public static class Screen
	{
		public const int width = 960;
		public const int height = 640;
	}

	public static class GUI
	{
		// The buttons drawn in the last frame, for the host to show and to press.
		public static List<KeyValuePair<string, Rect>> drawn = new List<KeyValuePair<string, Rect>>();

		// True in a frame in which the mouse is released inside the rect (GUI y counts from the top).
		public static bool Button(Rect position, string text)
		{
			drawn.Add(new KeyValuePair<string, Rect>(text, position));
			float fX = Input.mousePosition.x, fY = Screen.height - Input.mousePosition.y;
			return Input.GetMouseButtonUp(0) && fX >= position.x && fX <= position.x + position.width
				&& fY >= position.y && fY <= position.y + position.height;
		}
	}

	public static class Application
	{
		// The level asked for in the last frame (a build index or a scene name); the host loads it.
		public static object pendingLevel;

		public static void LoadLevel(int index) { pendingLevel = index; }
		public static void LoadLevel(string name) { pendingLevel = name; }
	}

	// Kept in a small file in the working directory (a line "key<TAB>value" each), so that saves
	// outlive the program.
	public static class PlayerPrefs
	{
		const string FILE = "PlayerPrefs.txt";

		static Dictionary<string, string> Read()
		{
			Dictionary<string, string> pValues = new Dictionary<string, string>();
			if (File.Exists(FILE))
				foreach (string strLine in File.ReadAllLines(FILE))
					pValues[strLine.Substring(0, strLine.IndexOf('\t'))] = strLine.Substring(strLine.IndexOf('\t') + 1);
			return pValues;
		}

		static void Write(Dictionary<string, string> pValues)
		{
			List<string> pLines = new List<string>();
			foreach (KeyValuePair<string, string> pPair in pValues)
				pLines.Add(pPair.Key + "\t" + pPair.Value);
			File.WriteAllLines(FILE, pLines);
		}

		public static bool HasKey(string key) { return Read().ContainsKey(key); }

		public static string GetString(string key)
		{
			string strValue;
			return Read().TryGetValue(key, out strValue) ? strValue : "";
		}

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> pValues = Read();
			pValues[key] = value;
			Write(pValues);
		}

		public static void DeleteAll() { Write(new Dictionary<string, string>()); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Random
	{
		static System.Random m_pRandom = new System.Random();

		// max is excluded; min when max <= min.
		public static int Range(int min, int max) { return max <= min ? min : m_pRandom.Next(min, max); }
	}

	public static class Time
	{
		static Stopwatch m_pClock = Stopwatch.StartNew();
		internal static float m_fLastFrame;

		public static float time { get { return (float)m_pClock.Elapsed.TotalSeconds; } }
		public static float deltaTime;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// The host sets the input of the next frame through the fields.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseHeld, mouseUp;
		public static float scrollWheel;
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && (mouseDown || mouseHeld); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scrollWheel : 0; }
	}

	// The host's side: the scene's objects, one frame, and what was played or vibrated.
	public static class Host
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static int sounds, vibrations;

		public static GameObject Add(string name, params Type[] components)
		{
			GameObject pObject = new GameObject(name);
			foreach (Type type in components)
				pObject.AddComponent(type);
			objects.Add(pObject);
			return pObject;
		}

		// Start once before a behaviour's first frame, then FixedUpdate, Update and OnGUI of the
		// behaviours of active objects.
		public static void RunFrame()
		{
			Time.deltaTime = Time.time - Time.m_fLastFrame;
			Time.m_fLastFrame += Time.deltaTime;
			GUI.drawn.Clear();
			foreach (string strMethod in new string[] { "Start", "FixedUpdate", "Update", "OnGUI" })
				foreach (GameObject pObject in objects.ToArray())
					foreach (Component pComponent in pObject.components.ToArray()) {
						if (!pObject.active || !(pComponent is MonoBehaviour) || (strMethod == "Start") == pComponent.started)
							continue;
						if (strMethod == "Start")
							pComponent.started = true;
						MethodInfo pMethod = pComponent.GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
						if (pMethod != null)
							pMethod.Invoke(pComponent, null);
					}
		}
	}
}
