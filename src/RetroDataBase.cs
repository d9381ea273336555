/*
 * Seeds PlayerPrefs with default game data on first launch: zero stars and high score, car 0
 * current and selected, cars 1 to 10 locked, and only car 0 in mode 1. The "StarCount" key marks
 * whether seeding has already happened. ResetStatus restores the default selected or locked status
 * for the eleven cars and leaves stars, scores and modes as they are.
 */
using UnityEngine;

public class RetroDataBase : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	    // Only StarCount is checked, so if that key exists, the other keys are assumed to exist as
	    // well.
	    if (!PlayerPrefs.HasKey("StarCount"))
        {
            CreateDataBase();
        }
	}
	
    void CreateDataBase()
    {
        PlayerPrefs.SetInt("StarCount", 0);
        PlayerPrefs.SetInt("HighScore", 0);
        PlayerPrefs.SetInt("CurrentCar", 0);

        // The status codes match GarageController: 0 selected, 1 locked, 2 unlocked.
        PlayerPrefs.SetInt("Car0Status", 0);
        PlayerPrefs.SetInt("Car1Status", 1);
        PlayerPrefs.SetInt("Car2Status", 1);
        PlayerPrefs.SetInt("Car3Status", 1);
        PlayerPrefs.SetInt("Car4Status", 1);
        PlayerPrefs.SetInt("Car5Status", 1);
        PlayerPrefs.SetInt("Car6Status", 1);
        PlayerPrefs.SetInt("Car7Status", 1);
        PlayerPrefs.SetInt("Car8Status", 1);
        PlayerPrefs.SetInt("Car9Status", 1);
        PlayerPrefs.SetInt("Car10Status", 1);

        // Mode 1 is the one GarageController sets when a car is bought with stars. Car 0 starts
        // with it, and the rest start at 0, with no indicator lit.
        PlayerPrefs.SetInt("Car0Mode", 1);
        PlayerPrefs.SetInt("Car1Mode", 0);
        PlayerPrefs.SetInt("Car2Mode", 0);
        PlayerPrefs.SetInt("Car3Mode", 0);
        PlayerPrefs.SetInt("Car4Mode", 0);
        PlayerPrefs.SetInt("Car5Mode", 0);
        PlayerPrefs.SetInt("Car6Mode", 0);
        PlayerPrefs.SetInt("Car7Mode", 0);
        PlayerPrefs.SetInt("Car8Mode", 0);
        PlayerPrefs.SetInt("Car9Mode", 0);
        PlayerPrefs.SetInt("Car10Mode", 0);

        Debug.Log("DataBase Created with default values ");
    }

	// Use this for initialization
	void Start () 
    {
	}
	
    public void ResetStatus()
    {
        // The loop runs 0 to 10 inclusive, covering all eleven cars. CurrentCar is not reset, so
        // it can point at a car that is now locked.
        for (int i = 0; i <= 10;i++)
        {
            PlayerPrefs.SetInt("Car" + i + "Status", i == 0 ? 0 : 1);
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
