/*
 * Wraps a GoogleAnalyticsV3 component behind a lazily created singleton. The first access to
 * Instance spawns the "GoogleAnalytics" prefab from Resources, finds the component and starts a
 * session. Screen, event and social calls then forward to it. Destroying the object stops the
 * session and clears the singleton, so the next access creates a fresh one.
 */
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    private static GoogleAnalytics _Instance;
    private GoogleAnalyticsV3 googleAnalytics;

   public static GoogleAnalytics Instance
    {
        get
        {
          
            // Creation happens on first access, so callers never need to place this object in the
            // scene.
            if (_Instance == null)
            {

                GameObject singleton = Instantiate(Resources.Load("GoogleAnalytics")) as GameObject;
                singleton.transform.name = "GoogleAnalytics";
                _Instance = singleton.GetComponent<GoogleAnalytics>();
                // init must run before any logging call, because the log methods use the field it
                // sets.
                _Instance.init();
            }
            return _Instance;
        }
    }

    void init()
    {
        googleAnalytics = gameObject.GetComponent<GoogleAnalyticsV3>();
        googleAnalytics.StartSession();
        
    }

    public void setScreenInfo(string name)
    {
        googleAnalytics.LogScreen(name);
    }

    public void setEventInfo(string eventCategory,string eventAction)
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory(eventCategory).SetEventAction(eventAction));
    }

    public void setSocialInfo(string socialNetwork, string socialAction)
    {
        googleAnalytics.LogSocial(new SocialHitBuilder().SetSocialNetwork(socialNetwork).SetSocialAction(socialAction));
    }

    void OnDestroy()
    {
        // The component may never have been fetched if init did not run, hence the check.
        if (googleAnalytics) 
	    { 
            googleAnalytics.StopSession();
        }

          
        // Clearing the static lets Instance rebuild the singleton instead of returning a destroyed
        // object.
        _Instance = null;
    }
}
