/*
 * Runs the garage screen for the eleven cars built in InitializeCars. Each car's state lives in
 * PlayerPrefs under "Car<i>Status" (0 selected, 1 locked, 2 unlocked, matching the three status
 * textures) and "Car<i>Mode" (which of the achievement or purchased indicators is lit). ShowGarage
 * makes a car current and redraws its labels and indicators. SelectCar then selects it, buys it
 * with stars, or offers an in-app purchase whose success path calls SelectCar again. Stars can
 * also be added from a rewarded ad through IncreaseStars, and the label then counts up to the new
 * total.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class GarageController : MonoBehaviour
{
    /// <summary>
    /// This index is read by SelectCar and Purchase, and it is set only by ShowGarage.
    /// </summary>
    int currentCarIndex;
    /// <summary>
    /// The static reference is assigned in Awake, so other objects can only reach this instance
    /// once it has awoken.
    /// </summary>
    public static GarageController garageController;
    public GameObject carName, carTag, starPrice, starImage, starEffect;
    public Texture2D selectState,lockState,unlockState;
    public GameObject achievementIndicator, purchasedIndicator;
    GameObject StateIndicator; 

    RetroCar car;
    /// <summary>
    /// The list position is the car index used in the PlayerPrefs keys and in the
    /// "Grid/&lt;index&gt;" scene paths.
    /// </summary>
    List<RetroCar> retroCars = new List<RetroCar>();
    public UILabel starCounter;
    RetroUnityInApp inAppHandler;

    void Awake()
    {
        // The list must be filled before ShowGarage(0) indexes into it. At that point ShowGarage
        // relies only on the inspector-assigned fields, not on Start.
        InitializeCars();
        ShowGarage(0);
        garageController = this;
       
    }

    void Start()
    {
        starCounter.text = PlayerPrefs.GetInt("StarCount").ToString();
        inAppHandler = GameObject.Find("InAppController").GetComponent<RetroUnityInApp>();
        GoogleAnalytics.Instance.setScreenInfo("GarageScreen");
        
    }

    public void SelectCar()
    {
        GoogleAnalytics.Instance.setEventInfo("GarageScreen", "SelectCar");

        // If there is no stored key, the status reads as 0 and is treated as already selected.
        switch (PlayerPrefs.GetInt("Car" + currentCarIndex + "Status"))
        {
            case 0:
                //Already selected, no further process

                break;


            // A locked car costs stars when enough are saved; otherwise a popup offers Purchase
            // (yes) or JustDestroy (no) on this object.
            case 1:
                if (HaveStars(currentCarIndex))
                {
                    int starPrice = retroCars[currentCarIndex].starPrice;
                    int starCount = PlayerPrefs.GetInt("StarCount");
                    // For example, 620 saved stars minus a price of 500 leaves 120.
                    starCount -= starPrice;
                    PlayerPrefs.SetInt("StarCount", starCount);

                    // Any car that was selected drops back to unlocked, so at most one car holds
                    // status 0 after the new one is set.
                    for (int i = 0; i < retroCars.Count; i++)
                    {
                        if (PlayerPrefs.GetInt("Car" + i + "Status") == 0)
                        {
                            PlayerPrefs.SetInt("Car" + i + "Status", 2);

                        }
                    }
                    // Mode 1 lights the achievement indicator, marking a car bought with stars.
                    PlayerPrefs.SetInt("Car" + currentCarIndex + "Mode", 1);
                    PlayerPrefs.SetInt("Car" + currentCarIndex + "Status", 0);
                    PlayerPrefs.SetInt("CurrentCar", currentCarIndex);

                    ShowGarage(currentCarIndex);



                }
                else
                {
                    RetroGameController.retroGameController.InitiatePopup("You don't have enough stars, do you want to purchase this Car ?", gameObject, "Purchase", "JustDestroy");
                }


                break;


            // An unlocked car only needs the selection moved. No stars are spent and the mode is
            // left as it is.
            case 2:
                for (int i = 0; i < retroCars.Count; i++)
                {
                    if (PlayerPrefs.GetInt("Car" + i + "Status") == 0)
                    {
                        PlayerPrefs.SetInt("Car" + i + "Status", 2);

                    }
                }
                PlayerPrefs.SetInt("Car" + currentCarIndex + "Status", 0);
                PlayerPrefs.SetInt("CurrentCar", currentCarIndex);

                ShowGarage(currentCarIndex);


                break;


            default:
                break;
        }
    }

    public void Purchase()
    {
        GoogleAnalytics.Instance.setEventInfo("GarageScreen", "Purchase");
        // The popup is closed before the connection check, so it is gone whichever branch runs.
        JustDestroy();
        if (InternetCheck.CheckConnection("http://www.google.com/"))
        {
            // On success, SelectCar runs again for the same current car, so the car's stored
            // status at that moment decides the outcome.
            UnityAction successFunction = () =>
            {
                //in-app purchase successful.

                SelectCar();
            };
            // The car index is passed to the in-app handler to identify the item.
            inAppHandler.BuyNonConsumable(currentCarIndex, successFunction);
        }
        else
        {
            RetroGameController.retroGameController.InitiateInternetPopup();
        }
    }

    public void JustDestroy()
    {
        RetroGameController.retroGameController.DestroyPopup();
    }

    /// <summary>
    /// The check is true when the saved count is at least the price, so car 0 with price 0 always
    /// passes.
    /// </summary>
    bool HaveStars(int carIndex)
    {
        if (PlayerPrefs.GetInt("StarCount") >= retroCars[carIndex].starPrice)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// This is the only place that changes currentCarIndex, so showing a car also makes it the
    /// target for SelectCar and Purchase.
    /// </summary>
    public void ShowGarage(int carIndex)
    {
        currentCarIndex = carIndex;
        starCounter.text = PlayerPrefs.GetInt("StarCount").ToString();
        carName.GetComponent<UILabel>().text = retroCars[carIndex].carName;
        carTag.GetComponent<UILabel>().text = retroCars[carIndex].tagLine;
        starPrice.GetComponent<UILabel>().text = retroCars[carIndex].starPrice.ToString();

        SetStatusIndicator(carIndex);
        SetModeIndicator(carIndex);

        // Car 0 hides its price and star icon and shows the star effect instead.
        if (carIndex == 0)
        {
            starImage.SetActive(false);
            starPrice.SetActive(false);
            starEffect.SetActive(true);
        }
        else
        {
            starImage.SetActive(true);
            starPrice.SetActive(true);
            starEffect.SetActive(false);
        }
    }

    /// <summary>
    /// A missing key reads as 0, which greys both indicators. Values other than 0, 1 and 2 leave
    /// the colours as they were.
    /// </summary>
    void SetModeIndicator(int carIndex)
    {
        switch (PlayerPrefs.GetInt("Car" + carIndex + "Mode"))
        {
            case 0:
                achievementIndicator.GetComponent<UITexture>().color = Color.gray;
                purchasedIndicator.GetComponent<UITexture>().color = Color.gray;

                achievementIndicator.GetComponentInChildren<UILabel>().color = Color.gray;
                purchasedIndicator.GetComponentInChildren<UILabel>().color = Color.gray;
                break;


            case 1:
                achievementIndicator.GetComponent<UITexture>().color = Color.white;
                purchasedIndicator.GetComponent<UITexture>().color = Color.gray;
                achievementIndicator.GetComponentInChildren<UILabel>().color = Color.white;
                purchasedIndicator.GetComponentInChildren<UILabel>().color = Color.gray;
                break;


            case 2:
                achievementIndicator.GetComponent<UITexture>().color = Color.gray;
                purchasedIndicator.GetComponent<UITexture>().color = Color.white;
                achievementIndicator.GetComponentInChildren<UILabel>().color = Color.gray;
                purchasedIndicator.GetComponentInChildren<UILabel>().color = Color.white;
                break;


        }
    }

    /// <summary>
    /// The tile is found by the path "Grid/&lt;carIndex&gt;/CarStatus". Statuses other than 0, 1
    /// and 2 keep the current texture.
    /// </summary>
    void SetStatusIndicator(int carIndex)
    {
        switch (PlayerPrefs.GetInt("Car" + carIndex + "Status"))
        {
            case 0:
                GameObject.Find("Grid/" + carIndex + "/CarStatus").GetComponent<UITexture>().mainTexture = selectState;
                break;
            case 1:
                GameObject.Find("Grid/" + carIndex + "/CarStatus").GetComponent<UITexture>().mainTexture = lockState;
                break;
            case 2:
                GameObject.Find("Grid/" + carIndex + "/CarStatus").GetComponent<UITexture>().mainTexture = unlockState;
                break;
        }
    }

    /// <summary>
    /// The insertion order fixes each car's index: car 0 is free and cars 1 to 10 each cost 500
    /// stars. That index matches the Car0 to Car10 keys written by RetroDataBase.
    /// </summary>
    void InitializeCars()
    {
        car = new RetroCar();
        car.carName = "RetroRacer";
        car.tagLine = "The Retro Racer";
        car.price = 0;
        car.starPrice = 0;
        retroCars.Add(car);

        car = new RetroCar();
        car.carName = "Sprinter";
        car.tagLine = "The Yellow Drifter";
        car.price = 100f;
        car.starPrice = 500;
        retroCars.Add(car);

        car = new RetroCar();
        car.carName = "Bubbles";
        car.tagLine = "The Smooth Slayer";
        car.price = 100f;
        car.starPrice = 500;
        retroCars.Add(car);

        car = new RetroCar();
        car.carName = "Baatli";
        car.tagLine = "The Indigenous Racer";
        car.price = 100f;
        car.starPrice = 500;
        retroCars.Add(car);

        car = new RetroCar();
        car.carName = "Zooomer";
        car.tagLine = "The Unrest Wheels";
        car.price = 100f;
        car.starPrice = 500;
        retroCars.Add(car);

        car = new RetroCar();
        car.carName = "Serpent";
        car.tagLine = "The Silent Slider";
        car.price = 100f;
        car.starPrice = 500;
        retroCars.Add(car);

        car = new RetroCar();
        car.carName = "Satan";
        car.tagLine = "The Beast Mode";
        car.price = 100f;
        car.starPrice = 500;
        retroCars.Add(car);

        car = new RetroCar();
        car.carName = "Canary";
        car.tagLine = "The Speed Finch";
        car.price = 100f;
        car.starPrice = 500;
        retroCars.Add(car);

        car = new RetroCar();
        car.carName = "Ignus";
        car.tagLine = "The Glaze Rider";
        car.price = 100f;
        car.starPrice = 500;
        retroCars.Add(car);

        car = new RetroCar();
        car.carName = "Ultramarine";
        car.tagLine = "The Purple Turner";
        car.price = 100f;
        car.starPrice = 500;
        retroCars.Add(car);

        car = new RetroCar();
        car.carName = "Clairewhite";
        car.tagLine = "The Relentless Crystal";
        car.price = 100f;
        car.starPrice = 500;
        retroCars.Add(car);

    }

    public void GetBack()
    {
        GoogleAnalytics.Instance.setEventInfo("GarageScreen", "Back");
        RetroGameController.retroGameController.InitiateStartPanel();
      
        Destroy(gameObject);
    }

    public void ShowVideoAd()
    {
        GoogleAnalytics.Instance.setEventInfo("GarageScreen", "RewardAd");

        RetroUnityAdController.retroUnityAdController.ShowRewardedAd();
    }

    /// <summary>
    /// The reward is saved at once, while the label catches up gradually through ShowEarnedStars.
    /// </summary>
    public void IncreaseStars(int reward)
    {
        int starCount = PlayerPrefs.GetInt("StarCount");
        starCount += reward;

        PlayerPrefs.SetInt("StarCount", starCount);

        // The first tick runs immediately, and later ticks follow every 0.2 seconds.
        InvokeRepeating("ShowEarnedStars", 0f, 0.2f);

    }

    /// <summary>
    /// Each tick adds 1 to the number shown until it reaches the saved count. Going from 120 to 125
    /// takes five increments, then one more tick to stop. A label that is not a number parses as 0,
    /// and counting restarts from there.
    /// </summary>
    void ShowEarnedStars()
    {
        int counter = 0;
        int.TryParse(starCounter.text, out counter);

         
        if (counter < PlayerPrefs.GetInt("StarCount"))
        {
             
            starCounter.text =(counter+1).ToString();
        }
        else
        {
            // CancelInvoke with no arguments stops every pending Invoke on this component, not
            // only this repeat.
            CancelInvoke();
        }
    }

}

/// <summary>
/// A plain data record for one car. Price is a float that is set here but not read in this class;
/// starPrice is the cost in stars.
/// </summary>
class RetroCar
{
    public string carName;
    public string tagLine;
    public float price;
    public int starPrice;
}
