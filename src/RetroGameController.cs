using UnityEngine;

/// <summary>
/// Opens the panels and popups under "UI Root/Camera"; other scripts reach it through the static
/// field set in Awake.
/// </summary>
public class RetroGameController : MonoBehaviour {
	public static RetroGameController retroGameController;

	GameObject popup;

	void Awake () {
		retroGameController = this;
	}

	// Use this for initialization
	void Start () {
		InitiateStartPanel ();
	}

	public void InitiateStartPanel () {
		InitiatePanel ("StartPanel");
	}

	public void InitiateGamePanel () {
		InitiatePanel ("GamePanel");
	}

	public void InitiateGameoverPanel () {
		InitiatePanel ("GameoverPanel");
	}

	public void InitiateGaragePanel () {
		InitiatePanel ("GaragePanel");
	}

	/// <summary>
	/// The yes and no buttons call the named methods on target.
	/// </summary>
	public void InitiatePopup (string message, GameObject target, string yesFunction, string noFunction) {
		popup = InitiatePanel ("Popup");
		PopupController popupController = popup.GetComponent<PopupController> ();
		popupController.SetMessage (message);
		popupController.SetYesFunction (target, yesFunction);
		popupController.SetNoFunction (target, noFunction);
	}

	public void DestroyPopup () {
		Destroy (popup);
	}

	public void InitiateInternetPopup () {
		InitiatePopup ("No internet connection, please check your connection and try again.", gameObject, "DestroyPopup", "DestroyPopup");
	}

	/// <summary>
	/// Instantiates the resource of that name under "UI Root/Camera", named as the resource.
	/// </summary>
	GameObject InitiatePanel (string panelName) {
		GameObject panel = Instantiate (Resources.Load (panelName)) as GameObject;
		panel.name = panelName;
		panel.transform.parent = GameObject.Find ("UI Root/Camera").transform;
		panel.transform.localScale = Vector3.one;
		return panel;
	}
}
