using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program {
	static void Main () {
		Scenes.Boot (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "graph.json")), 7);
		string l;
		while ((l = Console.ReadLine ()) != null)
			Run (l);
	}
	static string Format (Vector3 v) {
		return "(" + v.x.ToString ("0.##") + ", " + v.y.ToString ("0.##") + ", " + v.z.ToString ("0.##") + ")";
	}
	static void Texts (Transform t) {
		if (!t.gameObject.activeSelf)
			return;
		Text x = t.GetComponent<Text> ();
		if (x && x.enabled)
			Console.WriteLine (t.gameObject.name + ": " + x.text);
		for (int i = 0; i < t.childCount; i++)
			Texts (t.GetChild (i));
	}
	// Runs one command line.
	public static void Run (string line) {
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0][0] == '#')
			return;
		if (Console.IsInputRedirected)
			Console.WriteLine ("> " + line);
		if (w[0] == "wait")
			Engine.Run (float.Parse (w[1]));
		else if (w[0] == "tap") {
			Engine.PressMouse ();
			Engine.Step ();
		} else if (w[0] == "pref")
			PlayerPrefs.SetInt (w[1], int.Parse (w[2]));
		else if (w[0] == "offline" || w[0] == "online")
			Application.internetReachability = w[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		else if (w[0] == "app")
			Engine.InstalledPackages.Add (w[1]);
		else if (w[0] == "show" && w.Length > 1) {
			Transform t = GameObject.Find (w[1]).transform;
			string s = w[1] + ": position " + Format (t.position) + ", angles " + Format (t.eulerAngles) + ", scale " + Format (t.localScale);
			for (int i = 0; i < t.childCount; i++)
				if (t.GetChild (i).gameObject.activeSelf)
					s += "\n  " + t.GetChild (i).gameObject.name + " x " + t.GetChild (i).position.x.ToString ("0.##");
			Console.WriteLine (s);
		} else if (w[0] == "show") {
			Console.WriteLine ("Scene " + SceneManager.GetActiveScene ().name + ", run " + (GlobalData.isInGamePlay ? "on" : "off") + ", score " + ScoreManager.score + ", vc " + IStore.GetBalance ("vc"));
			foreach (GameObject r in Scenes.Roots)
				if (r)
					Texts (r.transform);
		} else {
			int n;
			GameObject g = GameObject.Find (w[0]);
			if (w.Length < 3)
				g.SendMessage (w[1]);
			else
				g.SendMessage (w[1], int.TryParse (w[2], out n) ? n : (object)w[2]);
		}
	}
}
