using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class RetroUnityAnalytics : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Sends one custom event when this object starts, with a fixed coins value of 100.
        Analytics.CustomEvent("GameStart", new Dictionary<string, object>
  {
    { "coins", 100 }
  });
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
