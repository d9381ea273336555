using UnityEngine;

/// <summary>
/// Moves a traffic car down the road at the shared game speed while play is on; the Repeater parks
/// it back in the pool.
/// </summary>
public class Movement : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if (GameDataController.GameStatus) {
			transform.localPosition = new Vector2 (transform.localPosition.x, transform.localPosition.y - Time.deltaTime * GameDataController.Speed);
		}
	}
}
