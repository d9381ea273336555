/*
 * Runs the in-game HUD. Awake loads the saved high score and star count into labels and zeroes the
 * shared score. Update turns elapsed time and the current speed into a growing score while the
 * game runs and no popup has frozen time. Pause and game-over both clear
 * GameDataController.GameStatus; game-over also asks RetroGameController for its panel and
 * destroys this panel.
 */
using UnityEngine;

public class GamePanelControl : MonoBehaviour {

	GameObject pausePanel,gameOverScreen;


	UILabel scoreLabel,fractionScoreLabel,highScoreLabel;
	public EnemyController enemyController;
	float scoreCounter;
    int score, fractionScore;

    public UITexture profileImg;

    GameObject stars;

	void  Awake()
    {

        scoreLabel = GameObject.Find("Score/ScoreLabel").GetComponent<UILabel>();
        fractionScoreLabel = GameObject.Find("Score/FractionLabel").GetComponent<UILabel>();

        highScoreLabel = GameObject.Find("RightAnchor/BestScore/Score").GetComponent<UILabel>();

        stars = GameObject.Find("RightAnchor/Star/Count");
         

        // A missing key reads as 0, so a fresh install shows 0 for both values.
        highScoreLabel.text = PlayerPrefs.GetInt("HighScore").ToString();
        stars.GetComponent<UILabel>().text = PlayerPrefs.GetInt("StarCount").ToString();
		
        ResetScore();

	}

     void Start()
    {
        if (GPS_Manager.GPSManagerObj.PlayerImage)
        {
            profileImg.mainTexture = GPS_Manager.GPSManagerObj.PlayerImage;
        }


        GoogleAnalytics.Instance.setScreenInfo("PlayScreen");
        
    }  

	
	void ResetScore()
    {
		GameDataController.Score=0;
		scoreCounter=0;
	}
   
    public void PauseFunction()
    {
        GoogleAnalytics.Instance.setEventInfo("PlayScreen", "Pause");
        GameDataController.GameStatus = false;
        // The panel is named and parented under the UI camera so it renders in the UI and can be
        // found by name.
        pausePanel = Instantiate(Resources.Load("PausePanel")) as GameObject;
        pausePanel.name = "PausePanel";
        pausePanel.transform.parent = GameObject.Find("UI Root/Camera").transform;
        pausePanel.transform.localScale = Vector3.one;
    }

    public void GameoverFunction()
    {
        Debug.Log("Destroy Called");
        GoogleAnalytics.Instance.setEventInfo("PlayScreen", "GameOver");
        GameDataController.GameStatus = false;
        RetroGameController.retroGameController.InitiateGameoverPanel(); 
        // Destroying the panel ends its Update, so scoring stops even if GameStatus is set true
        // again.
        Destroy(gameObject);
    }

    void  Update()
    {
        // The null check stops the held key from stacking panels. Once the pause panel destroys
        // itself, the reference compares equal to null and Escape works again.
        if (Input.GetKey(KeyCode.Escape) && pausePanel == null)
        {
            PauseFunction();
        }

        // Popups set Time.timeScale to 0, so the score freezes while a popup is open.
        if (GameDataController.GameStatus && Time.timeScale == 1)
        {
            // Every frame adds 1, plus an amount that grows as the speed rises above 200. For
            // example, at Speed 400 and deltaTime 0.0167 this adds about 1 + 3.33 = 4.33.
            float scoreIncrement = 1 + (Time.deltaTime * (GameDataController.Speed - 200));
            scoreCounter += scoreIncrement;
            // The whole score is the counter divided by 100, and the two-digit fraction label
            // shows the remainder. A counter of 1234 gives Score 12 and a fraction of "34".
            GameDataController.Score = (int)(scoreCounter / 100);
            fractionScoreLabel.text = ((scoreCounter % 100).ToString("00"));
            scoreLabel.text = GameDataController.Score.ToString("00000");
        }
    }

    
}
