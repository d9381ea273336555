// Stand-in for the Google Analytics v3 plug-in (GoogleAnalyticsV3, EventHitBuilder,
// SocialHitBuilder): each hit is printed instead of sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	/// <summary>
	/// Hits only print here; the real plug-in sends them.
	/// </summary>
	public void StartSession () { Debug.Log ("GA session start"); }
	public void StopSession () { Debug.Log ("GA session stop"); }
	public void LogScreen (string title) { Debug.Log ("GA screen " + title); }
	public void LogEvent (EventHitBuilder builder) { Debug.Log ("GA event " + builder.category + " " + builder.action); }
	public void LogSocial (SocialHitBuilder builder) { Debug.Log ("GA social " + builder.network + " " + builder.action); }
}

public class EventHitBuilder {
	internal string category, action;
	public EventHitBuilder SetEventCategory (string category) { this.category = category; return this; }
	public EventHitBuilder SetEventAction (string action) { this.action = action; return this; }
}

public class SocialHitBuilder {
	internal string network, action;
	public SocialHitBuilder SetSocialNetwork (string network) { this.network = network; return this; }
	public SocialHitBuilder SetSocialAction (string action) { this.action = action; return this; }
}
