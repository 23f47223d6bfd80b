// A plain stand-in for the Unity engine, not Unity itself: only the members that the game and the
// example call, so that the game's code runs here. There is no renderer: the host (example/)
// builds the scene in code, runs it with Engine.Frame and prints what the GUI drew.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>
	/// The stand-in's own frame loop, for the host to call: the scene's objects and the clock.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		private static long frames;
		internal static double time;
		
		// A fresh start of the app: no objects, time 0, nothing drawn, no social platform, and
		// the prefs as their file keeps them.
		public static void Reset ()
		{
			objects.Clear ();
			frames = 0;
			time = 0;
			GUI.boxes.Clear ();
			GUILayout.buttons.Clear ();
			GUILayout.click = null;
			Social.Active = null;
			PlayerPrefs.Load ();
		}
		
		// A touch at a screen point (origin bottom-left), for the GUI of the next frame.
		public static void Tap (Vector2 point)
		{
			GUILayout.click = new Vector2 (point.x, Screen.height - point.y);
		}
		
		// One frame of 1/60 s: Start for new behaviours, then the invokes that are due, Update
		// and OnGUI.
		public static void Frame ()
		{
			frames++;
			time = frames / 60.0;
			List<MonoBehaviour> behaviours = objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			
			foreach (MonoBehaviour b in behaviours)
			{
				if (!b.started)
				{
					b.started = true;
					b.Call ("Start");
				}
			}
			
			behaviours.ForEach (b => b.RunInvokes ());
			behaviours.ForEach (b => b.Call ("Update"));
			GUI.boxes.Clear ();
			GUILayout.buttons.Clear ();
			behaviours.ForEach (b => b.Call ("OnGUI"));
			GUILayout.click = null;
		}
	}
	
	public class GameObject
	{
		public string name;
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		
		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}
		
		public static GameObject Find (string name)
		{
			return Engine.objects.Find (o => o.name == name);
		}
		
		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}
		
		public T GetComponent<T> () where T : Component
		{
			return (T)components.Find (c => c is T);
		}
	}
	
	public class Component
	{
		public GameObject gameObject;
		
		public Transform transform
		{
			get { return gameObject.transform; }
		}
		
		// The object's AudioSource, as Component.audio was in the Unity version the game was
		// written for.
		public AudioSource audio
		{
			get { return GetComponent<AudioSource> (); }
		}
		
		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}
	}
	
	public class Transform : Component
	{
		public Vector3 position;
	}
	
	public class MonoBehaviour : Component
	{
		private class Invocation
		{
			public string method;
			public double next;
			public float rate;
		}
		
		private List<Invocation> invokes = new List<Invocation> ();
		internal bool started;
		
		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			invokes.Add (new Invocation { method = methodName, next = Engine.time + time, rate = repeatRate });
		}
		
		public void CancelInvoke (string methodName)
		{
			invokes.RemoveAll (i => i.method == methodName);
		}
		
		// An invoke may cancel and re-invoke itself from inside its own call, so each one is
		// checked against the live list before it runs.
		internal void RunInvokes ()
		{
			foreach (Invocation i in invokes.ToArray ())
			{
				if (invokes.Contains (i) && Engine.time >= i.next - 1e-6)
				{
					i.next += i.rate;
					Call (i.method);
				}
			}
		}
		
		// Messages are found by name, private or not, as Unity does.
		internal void Call (string method)
		{
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			
			if (m != null)
			{
				try
				{
					m.Invoke (this, null);
				}
				catch (TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				}
			}
		}
	}
	
	public class AudioSource : Component
	{
		public void Play ()
		{
			Console.WriteLine ("(sound played)");
		}
	}
	
	public class TextMesh : Component
	{
		public string text;
	}
	
	public class BoxCollider2D : Component
	{
		public Vector2 size = new Vector2 (1, 1);
	}
	
	public struct RaycastHit2D
	{
		public Transform transform;
		
		public static implicit operator bool (RaycastHit2D hit)
		{
			return hit.transform != null;
		}
	}
	
	public static class Physics2D
	{
		// Only the zero direction is modelled: the hit is the collider whose box holds the point.
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D ();
			
			foreach (GameObject o in Engine.objects)
			{
				BoxCollider2D box = o.GetComponent<BoxCollider2D> ();
				Vector3 p = o.transform.position;
				
				if (box != null && Math.Abs (origin.x - p.x) <= box.size.x / 2 && Math.Abs (origin.y - p.y) <= box.size.y / 2)
				{
					hit.transform = o.transform;
					break;
				}
			}
			
			return hit;
		}
	}
	
	/// <summary>
	/// An orthographic 2D camera: orthographicSize is half the view's height in world units.
	/// </summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;
		
		public static Camera main
		{
			get { return Engine.objects.Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}
		
		// World units per screen pixel.
		private float unit
		{
			get { return 2 * orthographicSize / Screen.height; }
		}
		
		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
		
		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 ((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
		}
	}
	
	// Set by the host.
	public static class Screen
	{
		public static int width, height;
	}
	
	public struct Vector2
	{
		public float x, y;
		
		public static Vector2 zero
		{
			get { return new Vector2 (0, 0); }
		}
		
		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		
		public static implicit operator Vector2 (Vector3 v)
		{
			return new Vector2 (v.x, v.y);
		}
		
		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0);
		}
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
	}
	
	public struct Rect
	{
		public float x, y, width, height;
		
		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
	
	public struct Color
	{
		public float r, g, b, a;
		
		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		
		public static Color black
		{
			get { return new Color (0, 0, 0, 1); }
		}
	}
	
	public enum TextAnchor
	{
		MiddleCenter
	}
	
	// A blank texture: nothing is rendered.
	public class Texture2D
	{
		public int width, height;
		
		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
	
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}
	
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState ();
		public TextAnchor alignment;
		public bool wordWrap;
		public int fontSize;
		public float fixedWidth, fixedHeight;
	}
	
	public class GUISkin
	{
		public GUIStyle box = new GUIStyle (), button = new GUIStyle ();
	}
	
	public static class GUI
	{
		public static GUISkin skin = new GUISkin ();
		// The box texts drawn in the last frame, for the host to show.
		public static List<string> boxes = new List<string> ();
		
		public static void Box (Rect position, string text)
		{
			boxes.Add (text);
		}
	}
	
	public static class GUILayout
	{
		// The buttons drawn in the last frame, in GUI coordinates (origin top-left).
		public static List<KeyValuePair<string, Rect>> buttons = new List<KeyValuePair<string, Rect>> ();
		internal static Vector2? click;
		
		// Buttons stack down from the top-left corner at the skin's fixed size; one is true in
		// the frame after a tap that falls on it.
		public static bool Button (string text)
		{
			float top = 0;
			buttons.ForEach (b => top += b.Value.height);
			Rect r = new Rect (0, top, GUI.skin.button.fixedWidth, GUI.skin.button.fixedHeight);
			buttons.Add (new KeyValuePair<string, Rect> (text, r));
			
			return click.HasValue && click.Value.x >= r.x && click.Value.x <= r.x + r.width && click.Value.y >= r.y && click.Value.y <= r.y + r.height;
		}
	}
	
	/// <summary>
	/// Kept in memory, and in the file at path when the host sets one, so that they survive a
	/// restart.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string path;
		private static Dictionary<string, string> values = new Dictionary<string, string> ();
		
		internal static void Load ()
		{
			values.Clear ();
			
			if (path != null && File.Exists (path))
			{
				foreach (string line in File.ReadAllLines (path))
				{
					int split = line.IndexOf ('=');
					values [line.Substring (0, split)] = line.Substring (split + 1);
				}
			}
		}
		
		public static float GetFloat (string key)
		{
			return values.ContainsKey (key) ? float.Parse (values [key], CultureInfo.InvariantCulture) : 0;
		}
		
		public static int GetInt (string key)
		{
			return values.ContainsKey (key) ? int.Parse (values [key], CultureInfo.InvariantCulture) : 0;
		}
		
		public static void SetFloat (string key, float value)
		{
			Set (key, value.ToString (CultureInfo.InvariantCulture));
		}
		
		public static void SetInt (string key, int value)
		{
			Set (key, value.ToString (CultureInfo.InvariantCulture));
		}
		
		private static void Set (string key, string value)
		{
			values [key] = value;
			
			if (path != null)
			{
				List<string> lines = new List<string> ();
				foreach (KeyValuePair<string, string> v in values)
				{
					lines.Add (v.Key + "=" + v.Value);
				}
				File.WriteAllLines (path, lines);
			}
		}
	}
	
	public static class Random
	{
		private static System.Random random = new System.Random ();
		
		// The upper bound is excluded, as in Unity's int Range.
		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}
	
	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}
	
	// Each call goes to the active platform.
	public static class Social
	{
		public static ISocialPlatform Active;
		
		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}
		
		public static void ReportScore (long score, string board, Action<bool> callback)
		{
			Active.ReportScore (score, board, callback);
		}
		
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress (achievementID, progress, callback);
		}
		
		public static void ShowAchievementsUI ()
		{
			Active.ShowAchievementsUI ();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}
	
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore (long score, string board, Action<bool> callback);
		void ReportProgress (string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI ();
	}
}
