/*
 * Runs one end-to-end check for each feature of the racing game. Each test builds a fresh scene
 * through Game.Start, acts on it with clicks, messages and key presses, and advances the engine by
 * frames or seconds. It then reads back labels, saved PlayerPrefs values, static game state and
 * the console lines that Game.Count searches. Car status values read here are 0 for the selected
 * car, 1 for a locked car and 2 for an unlocked car that is not selected.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test for each feature, through the host's scene and the prefabs.</summary>
public class FeatureTests {
	/// <summary>
	/// Local x positions of the three traffic lanes; demo and race cars are expected to sit exactly
	/// on one of them.
	/// </summary>
	static float[] lanes = { -130, -40, 50 };

	[Fact]
	public void StartCreatesTheSaveAndRunsDemoTraffic () {
		Game.Start ();
		// A fresh save selects car 0 and locks the others, as car 10 shows.
		Assert.Equal (0, PlayerPrefs.GetInt ("Car0Status"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Car10Status"));
		Assert.Equal (1, Game.Count ("Analytics GameStart"));
		Transform demoCar = Game.Find ("StarterBucket/Car1").transform;
		Assert.Contains (demoCar.localPosition.x, lanes);
		float startY = demoCar.localPosition.y;
		// One trip takes under 4 s; without recycling the car would be far below the road by now.
		Engine.Run (6);
		Assert.Contains (demoCar.localPosition.x, lanes);
		Assert.InRange (demoCar.localPosition.y, -800, startY);
	}

	[Fact]
	public void RaceScoresAndRecyclesTraffic () {
		// Seed 3 goes to Engine.Reset, so the traffic pattern that the count of three below relies
		// on is repeatable.
		Game.Start (3);
		Game.Click ("StartPanel/Play");
		Assert.Null (Game.Find ("StartPanel"));
		Engine.Run (1);
		int score = int.Parse (Game.Label ("Score/ScoreLabel"));
		Assert.True (score > 0);
		Transform container = Game.Find ("EnemyContainer").transform;
		// Counts enemies parented to the container and standing on a lane; with seed 3 there are
		// three after one second.
		Assert.Equal (3, Engine.Objects.Count (g => g.tag == "Enemy" && g.transform.parent == container && lanes.Contains (g.transform.localPosition.x)));
		Assert.True (Game.WaitFor (() => EnemyController.EnemyCounter > 0, 10));
		Assert.True (GameDataController.GameStatus);
		Assert.True (int.Parse (Game.Label ("Score/ScoreLabel")) > score);
		// Game.Start sets Speed to 400, so a higher value shows the race speeds up while it runs.
		Assert.True (GameDataController.Speed > 400);
		// The two road bars keep tiling the road, one bar length apart.
		Assert.InRange (Math.Abs (Game.Find ("Road/Bar1").transform.localPosition.y - Game.Find ("Road/Bar2").transform.localPosition.y), 1270, 1300);
	}

	[Fact]
	public void PauseStopsPlayAndTapResumes () {
		Game.Start ();
		Game.Click ("StartPanel/Play");
		Engine.Run (0.5f);
		Engine.Press (KeyCode.Escape);
		Engine.Frame ();
		Assert.NotNull (Game.Find ("PausePanel"));
		string fraction = Game.Label ("Score/FractionLabel");
		Engine.Run (1);
		// An unchanged fraction after a full second shows the score stops while paused.
		Assert.Equal (fraction, Game.Label ("Score/FractionLabel"));
		// Paused, the theme plays at a quarter of its volume; the third argument compares to three
		// decimal places.
		Assert.Equal (0.25f, ThemeSoundController.Instance.audioSource.volume, 3);
		Game.Click ("PausePanel");
		Engine.Run (0.5f);
		Assert.Null (Game.Find ("PausePanel"));
		// Half a second of play after the tap is enough for the fraction to move on.
		Assert.NotEqual (fraction, Game.Label ("Score/FractionLabel"));
		Assert.Equal (1f, ThemeSoundController.Instance.audioSource.volume, 3);
	}

	[Fact]
	public void CrashOffersOneAdRevive () {
		Game.Start ();
		Game.PlayUntilCrash ();
		// False marks the race as stopped while the chance popup waits for an answer.
		Assert.False (GameDataController.GameStatus);
		Game.Click ("Popup/Yes");
		Assert.Null (Game.Find ("Popup"));
		Assert.True (GameDataController.GameStatus);
		// A time scale of 1 means game time runs at full speed again after the revive.
		Assert.Equal (1f, Time.timeScale);
		// The next crash ends the race with no second offer.
		Assert.True (Game.WaitFor (() => Game.Find ("GameoverPanel") != null, 60));
		Assert.Equal (1, Game.Count ("ChanceAd"));
		// The placement shown is the one whose readiness was checked.
		Assert.Equal (1, Game.Count ("Ad chance: Finished"));
	}

	[Fact]
	public void GameoverSavesBestCountsUpAndOffersItsButtons () {
		Game.Start ();
		// Set after Start, because Start deletes the save; the race should add 10 to these 5.
		PlayerPrefs.SetInt ("StarCount", 5);
		Game.PlayUntilCrash ();
		Game.Click ("Popup/No");
		Assert.Null (Game.Find ("GamePanel"));
		// The earned stars are saved at once, so leaving before the count-up ends keeps them.
		Assert.Equal (15, PlayerPrefs.GetInt ("StarCount"));
		int score = GameDataController.Score;
		// Equal to the score, so no earlier best was higher, and by the ratio rule that earns the
		// full 10 stars: 5 + 10 = 15.
		Assert.Equal (score, PlayerPrefs.GetInt ("HighScore"));
		Assert.Equal (score.ToString (), Game.Label ("GameoverPanel/Best"));
		Assert.StartsWith ("- ", Game.Label ("GameoverPanel/Author"));
		// WaitFor runs 60 frames a second, so score / 60 + 1 seconds gives score frames plus 60;
		// for a score of 600 that is 660 frames.
		Assert.True (Game.WaitFor (() => Game.Label ("ScorePanel/Score") == score.ToString (), score / 60f + 1));
		Engine.Run (1);
		Assert.Equal ("15", Game.Label ("ScorePanel/Star"));
		// Still 15 after the stars are shown, so the display adds nothing to the saved count a
		// second time.
		Assert.Equal (15, PlayerPrefs.GetInt ("StarCount"));
		Game.Click ("GameoverPanel/Share");
		Assert.Equal (1, Game.Count ("Share Via"));
		Game.Click ("GameoverPanel/Replay");
		Assert.NotNull (Game.Find ("GamePanel"));
		Assert.Null (Game.Find ("GameoverPanel"));
		// Replay starts a new race that ends in the chance popup like the first.
		Assert.True (Game.WaitFor (() => Game.Find ("Popup") != null, 60));
		Game.Click ("Popup/No");
		Game.Click ("GameoverPanel/Menu");
		Engine.Frame ();
		Assert.NotNull (Game.Find ("UI Root/Camera/StartPanel"));
	}

	[Fact]
	public void GarageBrowsesSelectsUnlocksAndRewards () {
		Game.Start ();
		Game.Click ("StartPanel/Garage");
		Assert.Null (Game.Find ("StartPanel"));
		// ShowGarage takes a car index; 3 shows the car whose save key is Car3Status.
		Game.Send ("GaragePanel", "ShowGarage", 3);
		Assert.Equal ("Baatli", Game.Label ("Car/Name"));
		Assert.Equal ("The Indigenous Racer", Game.Label ("Car/Tag"));
		Assert.Equal ("500", Game.Label ("Car/Price"));
		Assert.Equal ("lock", Game.Find ("Grid/3/CarStatus").GetComponent<UITexture> ().mainTexture.name);
		// Too few stars: the popup's No closes it and nothing changes.
		Game.Click ("GaragePanel/Select");
		Game.Click ("Popup/No");
		Assert.Null (Game.Find ("Popup"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Car3Status"));
		// Enough stars: spent, the car is earned and selected.
		PlayerPrefs.SetInt ("StarCount", 600);
		Game.Click ("GaragePanel/Select");
		Assert.Equal (0, PlayerPrefs.GetInt ("Car3Status"));
		// Mode 1 marks a car bought with stars; a paid purchase gives mode 2 in RuleTests.
		Assert.Equal (1, PlayerPrefs.GetInt ("Car3Mode"));
		// The car selected before becomes unlocked but not selected.
		Assert.Equal (2, PlayerPrefs.GetInt ("Car0Status"));
		// 600 stars less the price of 500 leaves 100.
		Assert.Equal ("100", Game.Label ("GaragePanel/Stars"));
		Assert.Equal (Color.white, Game.Find ("GaragePanel/Achieved").GetComponent<UITexture> ().color);
		// An unlocked car is selected again for free.
		Game.Send ("GaragePanel", "ShowGarage", 0);
		Game.Click ("GaragePanel/Select");
		Assert.Equal (0, PlayerPrefs.GetInt ("Car0Status"));
		Assert.Equal (2, PlayerPrefs.GetInt ("Car3Status"));
		Assert.Equal ("select", Game.Find ("Grid/0/CarStatus").GetComponent<UITexture> ().mainTexture.name);
		Game.Click ("GaragePanel/Video");
		// The video reward is saved at once: 100 + 10 = 110, before the label shows it.
		Assert.Equal (110, PlayerPrefs.GetInt ("StarCount"));
		Engine.Run (2.5f);
		Assert.Equal ("110", Game.Label ("GaragePanel/Stars"));
		Game.Click ("GaragePanel/Back");
		Assert.NotNull (Game.Find ("StartPanel"));
	}

	[Fact]
	public void OnlinePlayerSignsInPostsBestAndSeesLeaderboard () {
		// The proxy listens only while Start runs, so sign-in at start gets an answer; later
		// requests find the port closed again.
		using (Game.Online ()) {
			Game.Start ();
		}
		Assert.True (Social.localUser.authenticated);
		Game.PlayUntilCrash ();
		Game.Click ("Popup/No");
		Game.Click ("GameoverPanel/Menu");
		Engine.Frame ();
		Game.Click ("StartPanel/Leaderboard");
		// The expected line pairs the leaderboard id and the local user with the saved best score.
		Assert.Equal (1, Game.Count ("Leaderboard YOUR_LEADERBOARD_ID: Local Player " + PlayerPrefs.GetInt ("HighScore")));
	}

	[Fact]
	public void ResetStatusRestoresFirstRunStatus () {
		Game.Start ();
		PlayerPrefs.SetInt ("Car0Status", 2);
		PlayerPrefs.SetInt ("Car5Status", 0);
		PlayerPrefs.SetInt ("Car10Status", 2);
		// ResetStatus is called straight on the database object, not through the UI.
		Game.Find ("RetroDataBase").GetComponent<RetroDataBase> ().ResetStatus ();
		Assert.Equal (0, PlayerPrefs.GetInt ("Car0Status"));
		// Car 5 goes from selected back to locked, and car 0 from unlocked back to selected.
		Assert.Equal (1, PlayerPrefs.GetInt ("Car5Status"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Car10Status"));
	}
}
