using UnityEngine;
using UnityEngine.Events;
using System.Collections;

/// <summary>
/// Shows the crash effect for effectTime seconds of game time, then hands over to the callback.
/// </summary>
public class RetroCollisionEffect : MonoBehaviour {
	public GameObject effect;
	public float effectTime = 1f;

	public void startEffect (UnityAction onComplete) {
		StartCoroutine (PlayEffect (onComplete));
	}

	IEnumerator PlayEffect (UnityAction onComplete) {
		effect.SetActive (true);
		yield return new WaitForSeconds (effectTime);
		effect.SetActive (false);
		onComplete.Invoke ();
	}
}
