/*
 * Checks the rules behind the features, with xUnit theories running one rule across its boundary
 * cases. Each case starts a fresh scene with Game.Start. It then sets static switches, such as the
 * readiness and result of Advertisement or a paid purchase, or writes save values directly.
 * Finally it drives play and reads back saved values, panels and engine objects.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The rules that the features rest on, related cases grouped.</summary>
public class RuleTests {

	[Fact]
	public void TwoCarRowsComeOnlyAfterTenPassedCarsAndReturnToThePool () {
		Game.Start ();
		Game.Click ("StartPanel/Play");
		// With the player's collider off, no crash stops the traffic.
		Game.Find ("BottomAnchor/Player").GetComponent<BoxCollider> ().enabled = false;
		Transform container = Game.Find ("EnemyContainer").transform;
		bool early = false, late = false;
		// Stops after 40 passed cars, or once game time reaches 120 s so that a stall cannot loop
		// forever; the count is asserted right after.
		while (EnemyController.EnemyCounter < 40 && Time.time < 120) {
			Engine.Frame ();
			bool twoCarRow = Engine.Objects.Any (g => g.tag == "ChildEnemy");
			// Two-car rows are recorded when seen below 5 passed cars or above 10; counts from 5
			// to 10 are not checked either way.
			early |= twoCarRow && EnemyController.EnemyCounter < 5;
			late |= twoCarRow && EnemyController.EnemyCounter > 10;
		}
		Assert.Equal (40, EnemyController.EnemyCounter);
		Assert.False (early);
		Assert.True (late);
		// Every child rides a car on the road; every other car is back in the container's pool.
		Assert.All (Engine.Objects.Where (g => g.tag == "ChildEnemy"), g => Assert.NotEqual (500, g.transform.parent.localPosition.x));
		Assert.Equal (10, Engine.Objects.Count (g => g.tag == "ChildEnemy" || g.tag == "Enemy" && g.transform.parent == container));
	}

	[Theory]
	[InlineData (500, 3, 1)]
	[InlineData (750, 6, 2)]
	[InlineData (751, 10, 3)]
	[InlineData (1001, 10, 3)]
	public void StarsFollowTheScoreToBestRatio (int score, int stars, int starAnimations) {
		Game.Start ();
		// With a best of 1000 the ratios are 0.5, 0.75, 0.751 and 1.001: 0.75 still gives 6 stars,
		// anything above gives 10, and 1001 also replaces the best.
		PlayerPrefs.SetInt ("HighScore", 1000);
		GameDataController.Score = score;
		// Opens the gameover panel directly, without playing a race.
		RetroGameController.retroGameController.InitiateGameoverPanel ();
		Engine.Run (2);
		Assert.Equal (stars, PlayerPrefs.GetInt ("StarCount"));
		Assert.Equal (starAnimations, new[] { "Left", "Middle", "Right" }.Count (s => Game.Find ("Stars/" + s).GetComponent<Animator> ().enabled));
		Assert.Equal (Math.Max (score, 1000), PlayerPrefs.GetInt ("HighScore"));
	}

	[Theory]
	[InlineData ("Popup/No", true, ShowResult.Finished)]
	[InlineData ("Popup/Yes", true, ShowResult.Skipped)]
	[InlineData ("Popup/Yes", true, ShowResult.Failed)]
	[InlineData (null, false, ShowResult.Finished)]
	public void AnythingButAFinishedAdEndsTheRace (string button, bool adReady, ShowResult result) {
		Game.Start ();
		// Static fields on Advertisement choose whether an ad is ready and how showing it ends.
		Advertisement.ready = adReady;
		Advertisement.result = result;
		Game.Click ("StartPanel/Play");
		// When no ad is ready, the crash goes straight to the gameover panel, so either panel ends
		// the wait.
		Assert.True (Game.WaitFor (() => Game.Find ("Popup") != null || Game.Find ("GameoverPanel") != null, 60));
		if (button != null) {
			Game.Click (button);
		}
		Assert.NotNull (Game.Find ("GameoverPanel"));
		Assert.Null (Game.Find ("GamePanel"));
		Assert.Null (Game.Find ("Popup"));
	}

	[Theory]
	[InlineData (false, false, 1, 0)]
	[InlineData (true, false, 1, 0)]
	[InlineData (true, true, 0, 2)]
	public void BuyingALockedCarNeedsAConnectionAndAPaidPurchase (bool online, bool paid, int status, int mode) {
		// using accepts null, so offline cases get no proxy and nothing is disposed.
		using (online ? Game.Online () : null) {
			Game.Start ();
			if (paid) {
				// Sets a static flag that makes UnityPurchasing pay for products added to its
				// builder.
				UnityEngine.Purchasing.UnityPurchasing.PayForTest ();
			}
			Game.Click ("StartPanel/Garage");
			Game.Send ("GaragePanel", "ShowGarage", 1);
			Game.Click ("GaragePanel/Select");
			Game.Click ("Popup/Yes");
		}
		// Only the paid online case unlocks car 1: status 0 selects it and mode 2 marks it paid;
		// the other cases keep it locked with mode 0.
		Assert.Equal (status, PlayerPrefs.GetInt ("Car1Status"));
		Assert.Equal (mode, PlayerPrefs.GetInt ("Car1Mode"));
		// Offline, the no-connection popup follows, and its button closes it.
		Assert.Equal (online, Game.Find ("Popup") == null);
		if (!online) {
			Assert.Contains ("internet", Game.Label ("Popup/Message"));
			Game.Click ("Popup/Yes");
			Assert.Null (Game.Find ("Popup"));
		}
	}

	[Fact]
	public void OfflineNobodySignsIn () {
		Game.Start ();
		// Without Online the proxy port is closed, so sign-in cannot connect.
		Assert.False (Social.localUser.authenticated);
	}
}
