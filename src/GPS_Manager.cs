/*
 * Manages Google Play Games sign-in, profile data and the leaderboard as one instance that
 * persists across scenes. Awake keeps the first instance and destroys later copies. Start
 * activates the platform and signs in if no user is authenticated. A successful login stores the
 * display name and starts downloading the profile image. PostScore and LeaderBoard use the same
 * leaderboard id string.
 */
using GooglePlayGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GPS_Manager : MonoBehaviour {

    private string playerName;
	private Texture playerImage;
	private static GPS_Manager gpsManagerObj;

	public string PlayerName {
		get { 
			if (playerName != null) {
				return playerName;
			}
			return null;
		}
		set {
			playerName = value;
		}
	}

	public Texture PlayerImage {
		get { 
			if (playerImage != null) {
				return playerImage;
			}
			return null;
		}
		set {
			playerImage = value;
		}
	}

	public static GPS_Manager GPSManagerObj	{
		get { 
			if (gpsManagerObj != null) {
				return gpsManagerObj;
			}
			return null;
		}
	}

	void Awake() {
		// A later copy destroys its own GameObject. The first copy survives scene loads through
		// DontDestroyOnLoad.
		if (gpsManagerObj != null && gpsManagerObj != this) {
			GameObject.Destroy (this.gameObject);
		} else{
			GameObject.DontDestroyOnLoad(this.gameObject);
			gpsManagerObj = this;
		}
	}

    public void Start() {
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activation makes the Social API route its calls to Play Games, so it must come before
        // Social.localUser is used.
        PlayGamesPlatform.Activate();

		if (!Social.localUser.authenticated) {
			LogIn ((bool arg0) => {
				if (arg0) {
					Debug.Log("Login Done");
				}
			});
		}
    }

	public void LogOut() {
		PlayGamesPlatform.Instance.SignOut();
	}

	public void LogIn(UnityEngine.Events.UnityAction<bool> onComplete) {
		// Authentication is only attempted when the connection check passes. onComplete runs only
		// on success and is never invoked with false.
		if (InternetCheck.CheckConnection("http://www.google.com/")) {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					StartCoroutine(LoadProfilePic());
					PlayerName = PlayGamesPlatform.Instance.GetUserDisplayName();
					onComplete.Invoke(true);				
				}
			});
		}		
	}

	IEnumerator LoadProfilePic() {
		WWW url = new WWW(PlayGamesPlatform.Instance.GetUserImageUrl());
		// Yields once per frame until the download finishes.
		while (!url.isDone) {
			yield return null;
		}

		// If the download fails, PlayerImage keeps its previous value.
		if (url.error == null) {
			PlayerImage = url.texture;
		}
	}

	public void PostScore(int score) {
		// The result of the report is ignored.
		Social.ReportScore(score, "YOUR_LEADERBOARD_ID", (bool success) => {
		});
	}
		
	// Update is called once per frame
	void Update () {
		
	}

	public void LeaderBoard() {
		PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
	}
}
