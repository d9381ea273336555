/*
 * Builds the game's objects and drives them from typed commands. Main resets the engine with
 * PlayerPrefs.txt and a tick-count seed, then registers BuildScene under SceneName so that a scene
 * load rebuilds the world through it. It builds the scene once and runs one frame so each script
 * gets Start. After that, key, click and send each run one frame, and an empty or unknown line
 * does nothing.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host: builds the scene that the game loads, then takes typed commands: wait SECONDS,
/// key Escape, click PATH, send PATH METHOD [NUMBER], show.
/// </summary>
public static class Program {
	public const string SceneName = "RetroRally";

	/// <summary>
	/// Camera sits under UI Root because panels are parented to "UI Root/Camera". Each script's
	/// Awake runs inside its AddComponent call.
	/// </summary>
	public static void BuildScene () {
		GameObject uiRoot = new GameObject ("UI Root");
		new GameObject ("Camera").transform.parent = uiRoot.transform;
		new GameObject ("RetroGameController").AddComponent<RetroGameController> ();
		new GameObject ("RetroDataBase").AddComponent<RetroDataBase> ();
		new GameObject ("GPS_Manager").AddComponent<GPS_Manager> ();
		new GameObject ("RetroUnityAdController").AddComponent<RetroUnityAdController> ();
		new GameObject ("InAppController").AddComponent<RetroUnityInApp> ();
		GameObject theme = new GameObject ("ThemeSound");
		theme.AddComponent<AudioSource> ();
		theme.AddComponent<ThemeSoundController> ();
		new GameObject ("RetroUnityAnalytics").AddComponent<RetroUnityAnalytics> ();
	}

	static void Main () {
		// Requests go through a proxy on this machine; unset, it points at a closed port (offline).
		if (Environment.GetEnvironmentVariable ("http_proxy") == null) {
			Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:9");
		}
		Engine.Reset ("PlayerPrefs.txt", Environment.TickCount);
		SceneManager.Register (SceneName, BuildScene);
		BuildScene ();
		Engine.Frame ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			GameObject target = words.Length > 1 ? GameObject.Find (words[1]) : null;
			switch (words.FirstOrDefault ()) {
			case "wait":
				// Runs sixty frames for each second asked, rounded up, so wait 0.5 gives 30 frames
				// of 1/60 s each at timeScale 1.
				Engine.Run (float.Parse (words[1]));
				break;
			case "key":
				Engine.Press (Enum.Parse<KeyCode> (words[1]));
				Engine.Frame ();
				break;
			case "click":
			case "send":
				if (target == null) {
					Console.WriteLine ("No object " + words[1]);
					break;
				}
				// The optional integer of send is passed on, and Engine.Call converts it for a
				// one-parameter method, so a float parameter receives 3 as 3.0. Without it, only
				// methods with no parameters are called.
				target.SendMessage (words[0] == "click" ? "OnClick" : words[2], words.Length > 3 ? (object)int.Parse (words[3]) : null);
				Engine.Frame ();
				break;
			case "show":
				foreach (GameObject label in Engine.Objects.Where (g => g.activeInHierarchy && g.GetComponent<UILabel> ())) {
					Console.WriteLine (Engine.PathOf (label) + ": " + label.GetComponent<UILabel> ().text);
				}
				break;
			}
		}
	}
}
