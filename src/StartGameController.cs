using UnityEngine;

/// <summary>
/// Start panel: sends demo cars down the road one at a time and handles the menu buttons.
/// </summary>
public class StartGameController : MonoBehaviour {
	public static StartGameController startGameControllerObj;

	public GameObject[] demoCars;
	public int idlePositionX = 500;
	public float startPositionY = 700;

	int[] lanes = { -130, -40, 50 };

	void Awake () {
		startGameControllerObj = this;
	}

	// Use this for initialization
	void Start () {
		GoogleAnalytics.Instance.setScreenInfo ("StartScreen");
		NextEnemy ();
	}

	/// <summary>
	/// Sends the first parked demo car down a random lane from above the screen.
	/// </summary>
	public void NextEnemy () {
		foreach (GameObject demoCar in demoCars) {
			if (demoCar.transform.localPosition.x == idlePositionX) {
				demoCar.transform.localPosition = new Vector2 (lanes [Random.Range (0, lanes.Length)], startPositionY);
				return;
			}
		}
	}

	public void PlayButtonClick () {
		GoogleAnalytics.Instance.setEventInfo ("StartScreen", "Play");
		RetroGameController.retroGameController.InitiateGamePanel ();
		Destroy (gameObject);
	}

	public void GarageButtonClick () {
		GoogleAnalytics.Instance.setEventInfo ("StartScreen", "Garage");
		RetroGameController.retroGameController.InitiateGaragePanel ();
		Destroy (gameObject);
	}

	public void LeaderBoardButtonClick () {
		GoogleAnalytics.Instance.setEventInfo ("StartScreen", "LeaderBoard");
		GPS_Manager.GPSManagerObj.LeaderBoard ();
	}
}
