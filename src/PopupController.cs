/*
 * A modal popup. Creating it freezes time by setting Time.timeScale to 0, and destroying it sets
 * the time scale back to 1. The yes and no buttons call a named function on a target object
 * through UIButtonMessage. By default, "no" calls this popup's own DestroyMe.
 */
using UnityEngine;

public class PopupController : MonoBehaviour {


    public GameObject message;
    public GameObject yesButton, noButton;

    void Awake()
    {
        // The freeze also pauses GamePanelControl's scoring, which only runs when the time scale
        // is 1.
        Time.timeScale = 0f;
        // This default only holds until a caller sets its own no action through SetNoFunction.
        SetNoFunction(gameObject,"DestroyMe");
    }
    void  OnDestroy()
     {
         // The time scale is restored on any destruction, not only through DestroyMe.
         Time.timeScale = 1;
     }

    public void DestroyMe()
    {
        Debug.Log("Destroy");
        Destroy(gameObject);
    }

    public void SetMessage(string msg)
    {
        message.GetComponent<UILabel>().text = msg;
    }

    /// <summary>
    /// funcName must match a method on g, because the button sends it by name.
    /// </summary>
    public void SetYesFunction(GameObject g,string funcName)
    {
        yesButton.GetComponent<UIButtonMessage>().target = g;
        yesButton.GetComponent<UIButtonMessage>().functionName= funcName;
    }

    public void SetNoFunction(GameObject g, string funcName)
    {
        noButton.GetComponent<UIButtonMessage>().target = g;
        noButton.GetComponent<UIButtonMessage>().functionName = funcName;
    }


	// Update is called once per frame
	void Update () 
    {
	
	}
}
