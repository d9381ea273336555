using UnityEngine;

/// <summary>
/// Plays the theme music; Volume fades it to a new level.
/// </summary>
public class ThemeSoundController : MonoBehaviour {
	public static ThemeSoundController Instance;
	public AudioSource audioSource;

	float targetVolume, volumeStep;

	void Awake () {
		Instance = this;
		audioSource = GetComponent<AudioSource> ();
		targetVolume = audioSource.volume;
	}

	/// <summary>
	/// Moves the volume toward the new level by step each frame.
	/// </summary>
	public void Volume (float volume, float step) {
		targetVolume = volume;
		volumeStep = step;
	}

	// Update is called once per frame
	void Update () {
		audioSource.volume = Mathf.MoveTowards (audioSource.volume, targetVolume, volumeStep);
	}
}
