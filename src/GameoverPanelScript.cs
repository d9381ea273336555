/*
 * Runs the game-over panel. Start logs the screen, finds the score and star labels, saves the high
 * score and sets starEarned. It then shows a random quote and animates both counters.
 * SaveMyHighScore must run before UpdateGameoverPlayPanel because IncrementStars reads starEarned.
 * High score and star totals persist in PlayerPrefs. The buttons reload the scene, ask
 * RetroGameController to reopen the game panel, or send an Android share intent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class GameoverPanelScript : MonoBehaviour {
    private Quotes quote;
    /// <summary>
    /// InitiateQuotes appends to this list, so each call adds another eight entries.
    /// </summary>
    private List<Quotes> quoteList = new List<Quotes>();

    public GameObject quoteLabel, authorLable;
    public UILabel highScore;
    /// <summary>
    /// Looked up by path in Start. GameObject.Find only returns active objects, so both must be
    /// active at that point.
    /// </summary>
    GameObject scoreLabel, starLable;

	public Animator lStar, mStar, rStar;
	public AudioClip starClip;
	int showStar, starEarned;

    // Use this for initialization
    void Start () {
		GoogleAnalytics.Instance.setScreenInfo("GameOverScreen");

        scoreLabel = GameObject.Find("ScorePanel/Score");
        starLable = GameObject.Find("ScorePanel/Star");
		SaveMyHighScore();
        UpdateGameoverPlayPanel();                
    }

	void OnDestroy() {
		// Cancels any pending Invoke of InitiateShare on the controller when the panel is
		// destroyed.
		RetroGameController.retroGameController.CancelInvoke ("InitiateShare");
	}

	void SaveMyHighScore() {
		// Store Stars based on Score
		int score = GameDataController.Score;

		// Check for new highscore
		if (PlayerPrefs.GetInt ("HighScore") < score) {
			PlayerPrefs.SetInt ("HighScore", score);

			starEarned = 10;
			StartCoroutine (StarEffect (3));

		} else {
			// get highscore
			int highscore = PlayerPrefs.GetInt ("HighScore");

			// With a high score of 1000, a score of 500 gives 3 stars and 1 animation, 700 gives 6
			// and 2, and 1000 gives 10 and 3. With both values 0, the result is 3 stars.
			if (score <= highscore * 0.5) {
				starEarned = 3;
				StartCoroutine (StarEffect (1));
			} else if (score <= highscore * 0.75) {
				starEarned = 6;
				StartCoroutine (StarEffect (2));
			} else {
				starEarned = 10;
				StartCoroutine (StarEffect (3));
			}
		}

		int highScore = PlayerPrefs.GetInt ("HighScore");
		this.highScore.text = highScore.ToString ();

		// Posts the stored high score, not this run's score.
		GPS_Manager.GPSManagerObj.PostScore (highScore);
	}

	/// <summary>
	/// Plays one sound per star shown, 0.35 s apart. Values outside 1–3 show nothing.
	/// </summary>
	IEnumerator StarEffect(int i) {
		switch (i) {
		case 1:
			AudioSource.PlayClipAtPoint (starClip, Vector2.zero);
			lStar.enabled = true;
			break;
		case 2:
			AudioSource.PlayClipAtPoint (starClip, Vector2.zero);
			lStar.enabled = true;
			yield return new WaitForSeconds (0.35f);
			AudioSource.PlayClipAtPoint (starClip, Vector2.zero);
			mStar.enabled = true;
			break;

		case 3:
			AudioSource.PlayClipAtPoint (starClip, Vector2.zero);
			lStar.enabled = true;
			yield return new WaitForSeconds (0.35f);
			AudioSource.PlayClipAtPoint (starClip, Vector2.zero);
			mStar.enabled = true;
			yield return new WaitForSeconds (0.35f);
			AudioSource.PlayClipAtPoint (starClip, Vector2.zero);
			rStar.enabled = true;
			break;
		}
		yield return true;
	}
	
    private void UpdateGameoverPlayPanel(){
        InitiateQuotes();
        // The integer Range excludes its upper bound, so any index in the list can be chosen.
        int rQuote=Random.Range(0,quoteList.Count);

        quoteLabel.GetComponent<UILabel>().text = quoteList[rQuote].quote;
        authorLable.GetComponent<UILabel>().text ="- "+ quoteList[rQuote].author;

		StartCoroutine (IncrementScore(GameDataController.Score));
		StartCoroutine (IncrementStars(starEarned));
	}

	IEnumerator IncrementScore(int number) {
		int i = 0;
		// Counts from 0 to number inclusive, one step per frame, so a score of 200 takes 201
		// frames.
		while (i <= number) {
			scoreLabel.GetComponent<UILabel> ().text = i.ToString ();
			i++;
			yield return new WaitForEndOfFrame ();
		}
	}

	/// <summary>
	/// Saves the new total at once, then counts the label from the old total up to it, 0.1 s per
	/// step.
	/// </summary>
	IEnumerator IncrementStars(int number) {
		int i = PlayerPrefs.GetInt ("StarCount");
		// With a stored total of 20 and 6 earned, 26 is saved at once and the label steps through
		// 20 to 26 in seven steps.
		int total = i + number;
		PlayerPrefs.SetInt ("StarCount", total);

		while (i <= total) {
			starLable.GetComponent<UILabel> ().text = i.ToString ();
			i++;			
			yield return new WaitForSeconds(0.1f); 
		}
	}

	public void StartButtonClick(){
		GoogleAnalytics.Instance.setEventInfo ("GameOverScreen", "Menu");
        SceneManager.LoadScene("RetroRally");
	}


	public void ShareButtonClick(){
		GoogleAnalytics.Instance.setEventInfo ("GameOverScreen", "Share");

		string subject = "Retro Rally";
		string link = "Are you ready for new Racing experience. Try this.\nhttps://play.google.com/store/apps/details?id=com.dalsanix.rally";
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		// Builds an ACTION_SEND text/plain intent and opens it through a chooser on the current
		// Unity activity. AndroidJavaClass only works in an Android player.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), link);
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
		currentActivity.Call("startActivity", jChooser);
	}

	public void ReplayGameButtonClick(){
		GoogleAnalytics.Instance.setEventInfo ("GameOverScreen", "Restart");

		RetroGameController.retroGameController.InitiateGamePanel ();
		// The panel removes itself after the controller opens the game panel.
		Destroy (this.gameObject);
	}
	
		// Update is called once per frame
	void Update () {
		// GetKey stays true every frame while the key is held, so StartButtonClick can run more
		// than once before the scene loads.
		if (Input.GetKey (KeyCode.Escape)) {
			StartButtonClick ();
		}
	}

	private void InitiateQuotes() {
		quote = new Quotes();
		quote.quote = "A successful man is one who can lay a firm foundation with the bricks others have thrown at him.";
		quote.author = "David Brinkley.";
		quoteList.Add (quote);

		quote = new Quotes();
		quote.quote = "Falling down is how we grow. Staying down is how we die.";
		quote.author = "Brian Vaszily.";
		quoteList.Add (quote);

		quote = new Quotes();
		quote.quote = "It is never too late to be what you might have been.";
		quote.author = "George Eliot.";
		quoteList.Add (quote);

		quote = new Quotes();
		quote.quote = "I have not failed. I’ve just found 10,000 ways that won’t work.";
		quote.author = "Thomas A. Edison.";
		quoteList.Add (quote);

		quote = new Quotes();
		quote.quote = "Don’t worry about failure, you only have to be right once.";
		quote.author = "Drew Houston.";
		quoteList.Add (quote);

		quote = new Quotes();
		quote.quote = "Get five or six of your smartest friends in a room and ask them to rate your idea.";
		quote.author = "Mark Pincus.";
		quoteList.Add (quote);

		quote = new Quotes();
		quote.quote = "Success is when \"Signature\" turns into \"Autograph\".";
		quote.author = "A.P.J. Abdul Kalam.";
		quoteList.Add (quote);

		quote = new Quotes();
		quote.quote = "You have to dream before your dreams can come true.";
		quote.author = "A.P.J. Abdul Kalam.";
		quoteList.Add (quote);
	}
}

/// <summary>
/// Holds one quote and its author for the panel labels.
/// </summary>
class Quotes {
	public string quote;
	public string author;
}
