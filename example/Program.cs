// The start: does the engine's part. It builds the scene named on the command line (logo by default),
// then plays it, reading one command a line from standard input: wait S, click NAME, swipe DX DY, tap, show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program {
	static readonly Vector2 centre = new Vector2 (540, 960);
	static readonly string[] shown = { "Player", "car", "gift", "gift_car", "boom" };

	public static void Main (string[] args) {
		Application.persistentDataPath = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "CarChase");
		Directory.CreateDirectory (Application.persistentDataPath);
		Scenes.Register ();
		Play (args.Length > 0 ? args [0] : "logo");
		for (string line; (line = Console.ReadLine ()) != null;)
			Console.Write (Do (line));
	}

	// Builds the scene and runs its first frame, so that it stands as the player first sees it.
	public static void Play (string scene) {
		Engine.Load (scene);
		Engine.Frame ();
	}

	// Runs one command and returns what it prints.
	public static string Do (string line) {
		string[] word = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (word.Length > 0 ? word [0] : "") {
		case "":
			return "";
		case "wait":
			Engine.Run (float.Parse (word [1], CultureInfo.InvariantCulture));
			return "";
		case "click":
			return Click (word [1]);
		case "swipe":
			Swipe (float.Parse (word [1], CultureInfo.InvariantCulture), float.Parse (word [2], CultureInfo.InvariantCulture));
			return "";
		case "tap":
			Finger (TouchPhase.Began, 0, 0);
			Finger (TouchPhase.Ended, 0, 0);
			Engine.touches.Clear ();
			return "";
		case "show":
			return Show ();
		default:
			return "unknown command: " + word [0] + "\n";
		}
	}

	// One frame with one finger at the screen's centre moved by dx, dy.
	static void Finger (TouchPhase phase, float dx, float dy) {
		Engine.touches.Clear ();
		Engine.touches.Add (new Touch { phase = phase, position = new Vector2 (centre.x + dx, centre.y + dy) });
		Engine.Frame ();
	}

	static void Swipe (float dx, float dy) {
		Finger (TouchPhase.Began, 0, 0);
		for (int k = 1; k < 5; k++)
			Finger (TouchPhase.Moved, dx * k / 5, dy * k / 5);
		Finger (TouchPhase.Ended, dx, dy);
		Engine.touches.Clear ();
	}

	static string Click (string name) {
		GameObject go = GameObject.Find (name);
		if (go == null || !(go.transform is RectTransform))
			return "no active " + name + "\n";
		EventTrigger trigger = go.GetComponent<EventTrigger> ();
		try {
			trigger?.OnPointerDown (new PointerEventData ());
			trigger?.OnPointerClick (new PointerEventData ());
		} catch (Exception e) {
			Engine.Report (e);
		}
		Engine.Frame ();
		return "";
	}

	static string Show () {
		var text = new StringBuilder ();
		var ui = new List<string> ();
		var sound = new List<string> ();
		text.AppendFormat (CultureInfo.InvariantCulture, "[{0} at {1:0.00} s]\n", Engine.scene, Engine.time);
		foreach (GameObject go in Engine.objects) {
			if (!go.activeInHierarchy)
				continue;
			if (go.transform is RectTransform)
				ui.Add (go.GetComponent<Text> () is Text label ? go.name + " \"" + label.text + "\"" : go.name);
			else if (Array.IndexOf (shown, go.tag) >= 0)
				text.AppendFormat (CultureInfo.InvariantCulture, "{0} {1} at {2} heading {3:0}\n", go.tag, go.name, go.transform.position, go.transform.eulerAngles.y);
			if (go.GetComponent<AudioSource> () is AudioSource source && source.isPlaying)
				sound.Add (go.name + " (" + source.clip?.name + ")");
		}
		text.Append ("ui: " + string.Join (", ", ui) + "\n");
		text.Append ("sound: " + string.Join (", ", sound) + "\n");
		return text.ToString ();
	}
}
