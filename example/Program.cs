// The host's part, as the engine and the phone would do it: builds the game's scene in code, runs
// its frames and turns typed gestures into the handlers' calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Scene
{
	// The labels and buttons in the order they were built, for the screen to list.
	public static List<GameObject> labels = new List<GameObject> (), buttons = new List<GameObject> ();
	
	// Builds, from an empty scene, the objects that GameController looks up and its wired fields.
	public static GameController Build ()
	{
		Engine.Reset ();
		labels.Clear ();
		buttons.Clear ();
		Screen.width = 1080;
		Screen.height = 1920;
		new GameObject ("Main Camera").AddComponent<Camera> ().transform.position = new Vector3 (0, 0, -10);
		new GameObject ("dialogObject").AddComponent<MasterDialog> ();
		Label ("worldText", 4.5f).text = "World Population";
		Label ("worldPopText", 4);
		Label ("rateText", 3.5f);
		Label ("highText", -4.5f);
		
		GameController game = new GameObject ("GameController").AddComponent<GameController> ();
		game.gameObject.AddComponent<AudioSource> ();
		game.menu = new GameObject ("menu");
		game.menu.transform.position = new Vector3 (0, 2.5f, 0);
		game.starty = Button ("StartButton", 0, 1.5f);
		game.cleary = Button ("ClearButton", 0, 0.5f);
		game.instructy = Button ("InstructionButton", 0, -0.5f);
		game.leady = Button ("Leader", 0, -1.5f);
		game.achievey = Button ("Achieve", 0, -2.5f);
		game.signy = Button ("SignOut", 0, -3.5f);
		// Pause and resume share a spot: GameController returns both to the resume button's.
		game.pause = Button ("PauseButton", 2, 4.5f);
		game.resume = Button ("ResumeButton", 2, 4.5f);
		game.paperBack = new Texture2D (1, 1);
		return game;
	}
	
	private static TextMesh Label (string name, float y)
	{
		GameObject o = new GameObject (name);
		o.transform.position = new Vector3 (0, y, 0);
		o.AddComponent<UpdateLabel> ();
		labels.Add (o);
		return o.AddComponent<TextMesh> ();
	}
	
	private static GameObject Button (string name, float x, float y)
	{
		GameObject o = new GameObject (name);
		o.transform.position = new Vector3 (x, y, 0);
		o.AddComponent<BoxCollider2D> ().size = new Vector2 (1.6f, 0.8f);
		buttons.Add (o);
		return o;
	}
	
	// The screen pixel (origin bottom-left) that shows an object, or null when it is off screen.
	public static Vector2? ScreenPoint (GameObject o)
	{
		Vector3 p = Camera.main.WorldToScreenPoint (o.transform.position);
		return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height ? new Vector2 (p.x, p.y) : null;
	}
}

public static class Program
{
	private const string commands = "Commands: tap X Y, left, right, wait S, background";
	
	public static void Main ()
	{
		PlayerPrefs.path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".game-playerprefs");
		GameController game = Scene.Build ();
		Engine.Frame ();
		Console.WriteLine (commands);
		Show ();
		
		string line;
		while ((line = Console.ReadLine ()) != null)
		{
			if (Play (game, line))
			{
				Show ();
			}
			
			else
			{
				Console.WriteLine (commands);
			}
		}
	}
	
	// Does what a typed command stands for, then runs its frames; false when it is no command.
	public static bool Play (GameController game, string command)
	{
		string[] w = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string word = w.Length == 1 ? w [0] : "";
		float x = 0, y = 0;
		int frames = 1;
		
		if (w.Length == 3 && w [0] == "tap" && Number (w [1], out x) && Number (w [2], out y))
		{
			game.singleTap (new Vector2 (x, y));
			Engine.Tap (new Vector2 (x, y));
		}
		
		else if (w.Length == 2 && w [0] == "wait" && Number (w [1], out x) && x >= 0)
		{
			frames = (int)(x * 60);
		}
		
		else if (word == "left")
		{
			game.leftSwiped ();
		}
		
		else if (word == "right")
		{
			game.rightSwiped ();
		}
		
		else if (word == "background")
		{
			game.OnApplicationPause (true);
			game.OnApplicationPause (false);
		}
		
		else
		{
			return false;
		}
		
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame ();
		}
		return true;
	}
	
	private static bool Number (string text, out float value)
	{
		return float.TryParse (text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}
	
	// Prints what the last frame drew, the labels on screen and the buttons to tap.
	private static void Show ()
	{
		Console.WriteLine ("----");
		GUI.boxes.ForEach (b => Console.WriteLine ("[box] " + b));
		
		foreach (KeyValuePair<string, Rect> b in GUILayout.buttons)
		{
			Console.WriteLine ("[" + b.Key + "] tap " + (int)(b.Value.x + b.Value.width / 2) + " " + (int)(Screen.height - b.Value.y - b.Value.height / 2));
		}
		
		foreach (GameObject o in Scene.labels)
		{
			if (Scene.ScreenPoint (o) != null)
			{
				Console.WriteLine (o.name + ": " + o.GetComponent<TextMesh> ().text);
			}
		}
		
		foreach (GameObject o in Scene.buttons)
		{
			Vector2? p = Scene.ScreenPoint (o);
			if (p != null)
			{
				Console.WriteLine ("[" + o.name + "] tap " + (int)p.Value.x + " " + (int)p.Value.y);
			}
		}
	}
}
