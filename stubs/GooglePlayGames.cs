// Sign-in stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): Activate routes
// Social to it; Authenticate signs in a local player; ReportScore keeps the best score per board
// for a signed-in player; ShowLeaderboardUI prints that board.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		public static bool DebugLogEnabled;
		/// <summary>The player's image url, a setting; empty here.</summary>
		public static string UserImageUrl = "";
		Dictionary<string, long> boards = new Dictionary<string, long> ();

		public static PlayGamesPlatform Instance { get { return Social.Active as PlayGamesPlatform; } }

		public static PlayGamesPlatform Activate () {
			if (Instance == null) {
				Social.Active = new PlayGamesPlatform ();
			}
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get; private set; }

		public void Authenticate (Action<bool> callback) {
			authenticated = true;
			callback (true);
		}

		public void SignOut () {
			authenticated = false;
		}

		public string GetUserDisplayName () { return "Local Player"; }
		public string GetUserImageUrl () { return UserImageUrl; }

		public void ReportScore (long score, string board, Action<bool> callback) {
			if (authenticated) {
				boards[board] = Math.Max (score, boards.GetValueOrDefault (board));
			}
			callback (authenticated);
		}

		public void ShowLeaderboardUI (string board) {
			Debug.Log ("Leaderboard " + board + ": " + (boards.ContainsKey (board) ? GetUserDisplayName () + " " + boards[board] : "no scores"));
		}
	}
}
