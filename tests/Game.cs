/*
 * Gives every test the same entry point and the same controls over the scene. A static constructor
 * points http_proxy at a free loopback port that nothing listens on, so web requests cannot
 * connect, and Online opens that port for a while. Start wipes the save, resets the engine with a
 * seed, builds the scene and captures console output. Click, Send and WaitFor advance frames, and
 * Count searches the captured lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the host's scene for a test, with a fresh save in a temporary file, and drives it.
/// Requests go through http_proxy on 127.0.0.1: a port that is closed unless Online listens on it.
/// </summary>
static class Game {
	static readonly int proxyPort;
	public static StringWriter output;

	static Game () {
		// Port 0 lets the system choose a free port; it is released at once, so it stays closed
		// until Online binds it again.
		TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		proxyPort = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + proxyPort);
	}

	public static void Start (int seed = 1) {
		output = new StringWriter ();
		Console.SetOut (output);
		string prefs = Path.Combine (Path.GetTempPath (), "retro-test-prefs.txt");
		File.Delete (prefs);
		Engine.Reset (prefs, seed);
		// Speed is static and would otherwise carry over from the previous test's race.
		GameDataController.Speed = 400;
		SceneManager.Register (Program.SceneName, Program.BuildScene);
		Program.BuildScene ();
		Engine.Frame ();
		Engine.Frame ();
	}

	/// <summary>A local proxy that answers every request with 404, until disposed.</summary>
	public static IDisposable Online () {
		TcpListener listener = new TcpListener (IPAddress.Loopback, proxyPort);
		// ReuseAddress lets the port be bound again right after an earlier listener on it was
		// stopped.
		listener.Server.SetSocketOption (SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
		listener.Start ();
		new Thread (() => {
			try {
				while (true) {
					using (TcpClient client = listener.AcceptTcpClient ()) {
						NetworkStream stream = client.GetStream ();
						StreamReader request = new StreamReader (stream);
						// Reads the request headers up to the blank line that ends them; a body,
						// if any, is left unread.
						while (!string.IsNullOrEmpty (request.ReadLine ())) {
						}
						byte[] answer = System.Text.Encoding.ASCII.GetBytes ("HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
						stream.Write (answer, 0, answer.Length);
					}
				}
			} catch (Exception) {
			}
		}) { IsBackground = true }.Start ();
		return listener;
	}

	public static GameObject Find (string path) {
		return GameObject.Find (path);
	}

	public static string Label (string path) {
		return Find (path).GetComponent<UILabel> ().text;
	}

	public static void Click (string path) {
		Find (path).SendMessage ("OnClick");
		Engine.Frame ();
	}

	public static void Send (string path, string method, object value = null) {
		Find (path).SendMessage (method, value);
		Engine.Frame ();
	}

	public static bool WaitFor (Func<bool> condition, float seconds) {
		// Checks at most seconds × 60 frames, for example 600 for 10 s, and stops early once the
		// condition holds.
		for (int i = 0; i < seconds * 60 && !condition (); i++) {
			Engine.Frame ();
		}
		return condition ();
	}

	/// <summary>Plays until the first crash offers the chance popup.</summary>
	public static void PlayUntilCrash () {
		Click ("StartPanel/Play");
		Xunit.Assert.True (WaitFor (() => Find ("Popup") != null, 60));
	}

	public static int Count (string text) {
		// Counts the lines containing the text anywhere, so longer lines that include it match
		// too.
		return output.ToString ().Split ('\n').Count (l => l.Contains (text));
	}
}
