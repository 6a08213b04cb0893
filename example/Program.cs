/*
 * Drives the game from text commands: Main boots the scenes from graph.json beside the executable
 * with seed 7, then runs each standard input line until input ends. Run picks the command by its
 * first word; an unknown first word names an object to send a message to.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program {
	static void Main () {
		// Boot goes first: it hooks scene building and sets the invariant culture that the parsing
		// and formatting below rely on.
		Scenes.Boot (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "graph.json")), 7);
		string line;
		while ((line = Console.ReadLine ()) != null)
			Run (line);
	}
	/// <summary>
	/// At most two decimals, with trailing zeros dropped: 1.5 prints 1.5, 2 prints 2, and 0.126
	/// prints 0.13.
	/// </summary>
	static string Format (Vector3 v) {
		return "(" + v.x.ToString ("0.##") + ", " + v.y.ToString ("0.##") + ", " + v.z.ToString ("0.##") + ")";
	}
	/// <summary>
	/// An inactive object hides its whole subtree, while a disabled Text only skips its own line
	/// and its children are still visited.
	/// </summary>
	static void Texts (Transform t) {
		if (!t.gameObject.activeSelf)
			return;
		Text label = t.GetComponent<Text> ();
		if (label && label.enabled)
			Console.WriteLine (t.gameObject.name + ": " + label.text);
		for (int i = 0; i < t.childCount; i++)
			Texts (t.GetChild (i));
	}
	// Runs one command line.
	public static void Run (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0][0] == '#')
			return;
		if (Console.IsInputRedirected)
			Console.WriteLine ("> " + line);
		if (words[0] == "wait")
			Engine.Run (float.Parse (words[1]));
		else if (words[0] == "tap") {
			Engine.PressMouse ();
			Engine.Step ();
		} else if (words[0] == "pref")
			PlayerPrefs.SetInt (words[1], int.Parse (words[2]));
		else if (words[0] == "offline" || words[0] == "online")
			Application.internetReachability = words[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		else if (words[0] == "app")
			Engine.InstalledPackages.Add (words[1]);
		else if (words[0] == "show" && words.Length > 1) {
			Transform t = GameObject.Find (words[1]).transform;
			string s = words[1] + ": position " + Format (t.position) + ", angles " + Format (t.eulerAngles) + ", scale " + Format (t.localScale);
			for (int i = 0; i < t.childCount; i++)
				if (t.GetChild (i).gameObject.activeSelf)
					s += "\n  " + t.GetChild (i).gameObject.name + " x " + t.GetChild (i).position.x.ToString ("0.##");
			Console.WriteLine (s);
		} else if (words[0] == "show") {
			Console.WriteLine ("Scene " + SceneManager.GetActiveScene ().name + ", run " + (GlobalData.isInGamePlay ? "on" : "off") + ", score " + ScoreManager.score + ", vc " + IStore.GetBalance ("vc"));
			foreach (GameObject r in Scenes.Roots)
				if (r)
					Texts (r.transform);
		} else {
			// For example, FB LoadLevel GamePlay sends LoadLevel to the FB root with the string
			// GamePlay, since it does not parse as an int; the object cast gives both branches of
			// the conditional one type.
			int n;
			GameObject g = GameObject.Find (words[0]);
			if (words.Length < 3)
				g.SendMessage (words[1]);
			else
				g.SendMessage (words[1], int.TryParse (words[2], out n) ? n : (object)words[2]);
		}
	}
}
