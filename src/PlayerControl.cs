/*
 * Handles the player car's collisions. Hitting an Enemy or ChildEnemy stops play, hides both
 * sprites and runs the collision effect. After the first crash, a popup offers a rewarded video to
 * continue. After a resume, or when no ad is available, the GamePanel's game-over runs. Stars
 * picked up increase the shared star count, which is shown on the star label.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    GameObject starLable;
    public GamePanelControl gamePanelControlObj;
    public GameObject particleEffect;



    /// <summary>
    /// Counts resumes. Only crashes while it is still 0 offer the video chance.
    /// </summary>
    int life = 0;
    public RetroCollisionEffect collisionEffect;
	
	// Use this for initialization
	void Start ()

    {    
        life = 0;
        starLable = GameObject.Find("Star/Count");
        gamePanelControlObj = GameObject.Find("GamePanel").GetComponent<GamePanelControl>();
    }

    void OnTriggerEnter(Collider Obj)
    {
        switch (Obj.tag)
        {
            // Enemy and ChildEnemy are handled the same way.
            case "Enemy":
                // Swiping and the game loop stop before the effect plays, so nothing moves during
                // the crash.
                GameDataController.SwipeStatus = false;
                GameDataController.GameStatus = false;
                
                Obj.gameObject.GetComponent<UISprite>().enabled = false;
                particleEffect.SetActive(false);
                gameObject.GetComponent<UITexture>().enabled = false;
             
                // The choice between a chance and game-over is made only after the collision
                // effect reports it has finished.
                collisionEffect.startEffect(() =>
                {
                    if (life == 0)
                    {
                        GiveMeAChance();
                    }
                    else
                    {
                        gamePanelControlObj.GameoverFunction();
                    }
                });

                break;


            case "ChildEnemy":
                GameDataController.SwipeStatus = false;
                GameDataController.GameStatus = false;
                
                Obj.gameObject.GetComponent<UISprite>().enabled = false;
                particleEffect.SetActive(false);
                gameObject.GetComponent<UITexture>().enabled = false;

                collisionEffect.startEffect(() =>
                {
                    if (life == 0)
                    {
                        GiveMeAChance();
                    }
                    else
                    {
                        gamePanelControlObj.GameoverFunction();
                    }
                });

                break;


            case "Star":
                GameDataController.Stars++;
                // The count is shown padded to four digits, so 7 displays as "0007".
                starLable.GetComponent<UILabel>().text = GameDataController.Stars.ToString("0000");
                break;

            default:
                break;


        }
    }

    void OnTriggerExit()
    {
        Debug.Log("Trigger Exit executed");
    }

    /// <summary>
    /// If no ad is ready, the game ends right away rather than showing an offer that cannot be
    /// played.
    /// </summary>
    void GiveMeAChance()
    {
        if (RetroUnityAdController.retroUnityAdController.isAdAvailable())
        {
            // The popup's yes and no buttons call PlayAd and DestroyPopUp by name on this object.
            RetroGameController.retroGameController.InitiatePopup("Watch a video and resume your race, are you ready ?", gameObject, "PlayAd", "DestroyPopUp");
        }
        else
        {
            gamePanelControlObj.GameoverFunction();
        }

    }

    public void PlayAd()
    {
        GoogleAnalytics.Instance.setEventInfo("PlayScreen", "ChanceAd");

        RetroGameController.retroGameController.DestroyPopup();
        // This component is handed to the ad controller, which is the caller that can later reach
        // ResumeGame.
        RetroUnityAdController.retroUnityAdController.ShowChanceAd(this);
    }

    public void DestroyPopUp()
    {
        gamePanelControlObj.GameoverFunction();
        RetroGameController.retroGameController.DestroyPopup();
    }

    /// <summary>
    /// Raising life before play restarts means the next crash goes straight to game-over.
    /// </summary>
    public void ResumeGame()
    {
        
        Debug.Log("Resume");
        life++;
        makePlayerReady();
        GameDataController.SwipeStatus = true;
        GameDataController.GameStatus = true;
    }

    /// <summary>
    /// The Animator plays the ready sequence while the car sprite and particles stay hidden;
    /// ReadyGo shows them again.
    /// </summary>
    public void makePlayerReady()
    {
        Debug.Log("makePLayerReady Called");
        GetComponent<Animator>().enabled = true;
        particleEffect.SetActive(false);
        gameObject.GetComponent<UITexture>().enabled = false;
    }

    public void ReadyGo()
    {
        Debug.Log("ReadyGo Called");
        // Switching the object off and on resets it before its effects and collider are
        // re-enabled.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        GetComponent<Animator>().enabled = false;
        particleEffect.SetActive(true);
        GetComponent<BoxCollider>().enabled = true;
        gameObject.GetComponent<UITexture>().enabled = true;
    }


   
}
