/*
 * Controls the pause panel. On start it logs the screen and drops the theme music to a quarter of
 * its volume. A click resumes the game, plays the click sound, re-runs the player's ready routine
 * if the player exists, and destroys the panel once the click clip has finished. At that point the
 * volume is restored.
 */
using UnityEngine;

public class PausePanelDestroyScript : MonoBehaviour {

    public AudioClip click;
    float clipLength;
    float volume;
	// Use this for initialization
	void Start () {
        GoogleAnalytics.Instance.setScreenInfo("PauseScreen");
        volume = ThemeSoundController.Instance.audioSource.volume;
        // The volume is stored at a quarter of its value so DestroyMe can restore the original by
        // multiplying by 4.
        volume /= 4;
        ThemeSoundController.Instance.Volume(volume, 0.05f);
        
        clipLength = click.length;
	}
    
    void OnClick()
    {
        // Play resumes at once, while the panel stays until the click sound has played.
        GameDataController.GameStatus = true;
        AudioSource.PlayClipAtPoint(click, Vector2.zero);
        if (GameObject.Find("UI Root/Camera/GamePanel/BottomAnchor/Player"))
        {
            PlayerControl playerControl = GameObject.Find("UI Root/Camera/GamePanel/BottomAnchor/Player").GetComponent<PlayerControl>();
            playerControl.makePlayerReady();
        }
        // Waiting the clip's length keeps the panel and the lowered music until the click has
        // finished.
        Invoke("DestroyMe", clipLength);
    }

    void DestroyMe()
    {
        ThemeSoundController.Instance.Volume(volume*4, 0.05f);
        Destroy(gameObject);
    }
	// Update is called once per frame
	void Update () {
	
	}
}
