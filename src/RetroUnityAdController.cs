/*
 * Wraps Unity Ads and exposes them through a static instance that Awake sets. ShowChanceAd
 * remembers the player. A finished chance ad resumes the game, while a skipped or failed one ends
 * it. A rewarded video grants 10 garage stars only when finished. When the named ad isn't ready,
 * the internet popup is shown instead.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class RetroUnityAdController : MonoBehaviour {
	public static RetroUnityAdController retroUnityAdController;

	/// <summary>
	/// Stored by ShowChanceAd so HandleChanceResult can act on it later. A null player makes the
	/// result do nothing.
	/// </summary>
	private PlayerControl player;

	// Use this for initialization
	void Awake () {
		retroUnityAdController = this;
	}

	public void ShowAd() {
		if (Advertisement.IsReady()) {
			Advertisement.Show();
		}
	}

	public bool isAdAvailable() {
		return Advertisement.IsReady ();
	}

	public void ShowChanceAd(PlayerControl player) {
		this.player = player;
		// "chance" and "rewardedVideo" are the placement ids checked and shown.
		if (Advertisement.IsReady("chance")) {
			var options = new ShowOptions { resultCallback = HandleChanceResult };
			Advertisement.Show("chance", options);
		} else {
			RetroGameController.retroGameController.InitiateInternetPopup();
		}
	}

	void HandleChanceResult(ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			if (player != null) {
				player.ResumeGame ();
			}		
			break;

		case ShowResult.Skipped:
			if (player != null) {
				player.gamePanelControlObj.GameoverFunction ();
			}		
			break;

		case ShowResult.Failed:
			if (player != null) {
				player.gamePanelControlObj.GameoverFunction ();
			}		
			break;

		}
	}

	public void ShowRewardedAd() {
		if (Advertisement.IsReady("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		} else {
			RetroGameController.retroGameController.InitiateInternetPopup();
		}
	}

	void HandleShowResult(ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			// Only a finished rewarded video grants stars. A skipped or failed one does nothing.
			GarageController.garageController.IncreaseStars (10);
			break;

		case ShowResult.Skipped:
			break;

		case ShowResult.Failed:			
			break;

		}
	}
}
