// Stand-in for the NGUI interface kit: only the widgets and the button message that the scripts
// use. Nothing is drawn; a label keeps its text and colour.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour { }

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
	public Color color = Color.white;
}

/// <summary>A tap sends functionName to target.</summary>
public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnClick () {
		target.SendMessage (functionName, gameObject);
	}
}
