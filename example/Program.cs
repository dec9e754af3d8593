using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using Soomla.Store.ValmeraAssets;

/// <summary>
/// The start: loads the first scene, as Unity loads its build's first, and the menu; then reads one
/// command a line from standard input and drives the engine loop and input with it. What the game
/// logs is printed as it happens.
/// </summary>
public static class Program {
	public static void Main () {
		Host.Echo = true;
		Scenes.Register ();
		Host.LoadScene ("FirstScene");
		Host.LoadScene ("MenuScene");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] a = line.Trim ().Split (' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) {
				continue;
			}
			string arg = a.Length > 1 ? a [1].Trim () : "";
			try {
				Run (a [0], arg);
			} catch (Exception e) {
				Console.WriteLine ("error: " + line + ": " + e.Message);
			}
		}
		// The input's end quits the game, and Unity saves PlayerPrefs on quit.
		PlayerPrefs.Save ();
	}

	static void Run (string cmd, string arg) {
		switch (cmd) {
		case "wait":
			Host.RunSeconds (float.Parse (arg, CultureInfo.InvariantCulture));
			break;
		case "down":
			Host.PointerDown (Find ("ButtonControlPlayer"));
			break;
		case "up":
			Host.PointerUp (Find ("ButtonControlPlayer"));
			break;
		case "click":
			Host.Click (Find (arg));
			break;
		case "touch":
			string[] xy = arg.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			Host.Tap (float.Parse (xy [0], CultureInfo.InvariantCulture), float.Parse (xy [1], CultureInfo.InvariantCulture));
			break;
		case "scene":
			Host.LoadScene (arg);
			break;
		case "look":
			Look ();
			break;
		default:
			throw new Exception ("unknown command");
		}
	}

	static GameObject Find (string path) {
		GameObject g = GameObject.Find (path);
		if (g == null) {
			throw new Exception ("no active object " + path);
		}
		return g;
	}

	static void Look () {
		Console.WriteLine ("scene: " + Host.SceneName);
		foreach (Text t in (Text[])UnityEngine.Object.FindObjectsOfType (typeof(Text))) {
			if (t.gameObject.activeInHierarchy) {
				Console.WriteLine ("  " + PathOf (t.transform) + ": " + t.text);
			}
		}
		InstallSoomla soomla = UnityEngine.Object.FindObjectOfType (typeof(InstallSoomla)) as InstallSoomla;
		if (soomla != null && soomla.isSoomlaStoreInitialized) {
			Console.WriteLine ("gold: " + StoreInventory.GetItemBalance (ValmeraStoreAssets.GOLD_ID) + "  gem: " + StoreInventory.GetItemBalance (ValmeraStoreAssets.GEM_ID));
		}
		PlayerBehaviour player = UnityEngine.Object.FindObjectOfType (typeof(PlayerBehaviour)) as PlayerBehaviour;
		if (player != null) {
			Console.WriteLine ("hp: " + player.GetComponent<HealthScript> ().hp);
		}
	}

	static string PathOf (Transform t) {
		return t.parent == null ? t.name : PathOf (t.parent) + "/" + t.name;
	}
}
