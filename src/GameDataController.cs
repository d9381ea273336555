using UnityEngine;

public class GameDataController : MonoBehaviour {
    /// <summary>
    /// Shared game state kept in statics so every scene and script reads the same values.
    /// </summary>
    public static float Speed = 400f;
    public static bool GameStatus;
    public static bool SwipeStatus;
    public static int Stars;
	public static int Score;

    // Use this for initialization
    void Start () {
        // Every time this object starts, a new run begins with both flags on.
        GameStatus = true;
        SwipeStatus = true;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
