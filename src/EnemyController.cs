/*
 * Places rows of enemy cars from a fixed pool up the track, each row higher than the last. Awake
 * publishes the instance statically, and Start resets the shared counter and lays out the first
 * three rows. Later rows come from InitiateNextEnemy, which places each one 320 units above
 * LastEnemyRendered and widens the set of patterns as EnemyCounter grows. RandomEnemy turns a
 * pattern number into one lane car or a parent car with a child car attached. ChooseRandomEnemy
 * treats a pooled car as free only while its local x equals idlePositionX.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyController : MonoBehaviour {
	/// <summary>
	/// Pool of enemy cars. ChooseRandomEnemy refuses to pick from it when it holds fewer than 8.
	/// </summary>
	public List<GameObject> Enemy;
	public GameObject[] Power;
	public GameObject Star;

	/// <summary>
	/// Static, so every scene object shares it. Start resets it, IncrementCounter raises it, and
	/// InitiateNextEnemy reads it to choose the pattern range.
	/// </summary>
	public static int EnemyCounter;
	private int RandomRange;

	public GameObject EnemyContainer;
	/// <summary>
	/// Parent car of the newest row and the base for the next row's y. It stays null until
	/// RandomEnemy first runs.
	/// </summary>
	GameObject LastEnemyRendered;

	public static EnemyController enemyControllerObj;
	/// <summary>
	/// Kept between calls, so a counter value that matches neither branch reuses the last range.
	/// </summary>
	int Ran;

	/// <summary>
	/// The local x that marks a pooled car as parked and free to reuse.
	/// </summary>
	public int idlePositionX = 500;

	// Use this for initialization
	void Awake() {
		enemyControllerObj = this;
	}

	void Start () {
		EnemyCounter = 0;
		InitiateEnemy ();
	}

	void InitiateEnemy() {
		for (int i = 0; i < 3; i++) {
			// Places rows at y 900, 1200 and 1500 with range 3, so only the single-lane patterns
			// 0–2 appear at first.
			RandomEnemy ((900 + i * 300), 3);
		}
	}

	public void InitiateNextEnemy() {
		// Below 5 the range is 3, and above 10 it is 6. For 5 through 10 Ran keeps its value from
		// the previous call, which is 3 after the early rows.
		if (EnemyCounter < 5) {
			Ran = 3;
		} else if (EnemyCounter > 10) {
			Ran = 6;
		}

		Debug.Log (LastEnemyRendered.transform.name);

		// For example, a last row at y 1500 puts the new row at 1820.
		RandomEnemy (LastEnemyRendered.transform.localPosition.y + 320f, Ran);
	}

	void RandomEnemy(float PositionY, int Range){
		
		Debug.Log (PositionY);
		// The integer Range excludes its upper bound, so Range 3 gives patterns 0–2 and Range 6
		// gives patterns 0–5.
		int RandomEnemy = UnityEngine.Random.Range (0, Range);
		GameObject enemyObj = null, childObj = null;

		switch (RandomEnemy) {
		case 0:
			enemyObj = ChooseRandomEnemy (Enemy);
			enemyObj.transform.parent = EnemyContainer.transform;
			// Patterns 0, 1 and 2 use lane x -130, -40 and 50.
			enemyObj.transform.localPosition = new Vector2 (-130, PositionY);
			enemyObj.transform.localScale = new Vector2 (1, 1);
			enemyObj.GetComponent<UISprite> ().enabled = true;
			enemyObj.GetComponent<Movement> ().enabled = true;

			break;
		case 1:				
			enemyObj = ChooseRandomEnemy (Enemy);
			enemyObj.transform.parent = EnemyContainer.transform;
			enemyObj.transform.localPosition = new Vector2 (-40, PositionY);
			enemyObj.transform.localScale = new Vector2 (1, 1);
			enemyObj.GetComponent<UISprite> ().enabled = true;
			enemyObj.GetComponent<Movement> ().enabled = true;


			break;
		case 2:						
			enemyObj = ChooseRandomEnemy (Enemy);
			enemyObj.transform.parent = EnemyContainer.transform;
			enemyObj.transform.localPosition = new Vector2 (50, PositionY);
			enemyObj.transform.localScale = new Vector2 (1, 1);
			enemyObj.GetComponent<UISprite> ().enabled = true;
			enemyObj.GetComponent<Movement> ().enabled = true;

			break;
		case 3:
			enemyObj = ChooseRandomEnemy (Enemy);
			// Only the two-car patterns set tags. Single cars keep whatever tag they last had.
			enemyObj.tag = "Enemy";
			enemyObj.transform.parent = EnemyContainer.transform;
			enemyObj.transform.localPosition = new Vector2 (-130, PositionY);
			enemyObj.transform.localScale = new Vector2 (1, 1);
			enemyObj.GetComponent<UISprite> ().enabled = true;
			enemyObj.GetComponent<Movement> ().enabled = true;						

			// The parent is already placed at -130, so its x no longer equals idlePositionX and it
			// can't be drawn again as its own child.
			childObj = ChooseRandomEnemy (Enemy);
			childObj.tag = "ChildEnemy";
			childObj.transform.parent = enemyObj.transform;
			// With its Movement off, the child moves only because its parent moves.
			childObj.GetComponent<Movement> ().enabled = false;
			childObj.GetComponent<UISprite>().enabled = true;
			// The child offset is relative to the parent. A parent at -130 with offset 90 fills
			// lanes -130 and -40, offset 180 in case 4 fills -130 and 50, and case 5 fills -40 and
			// 50.
			childObj.transform.localPosition = new Vector2 (90, 0);
			childObj.transform.localScale = new Vector2 (1, 1);

			break;
		case 4:
			enemyObj = ChooseRandomEnemy (Enemy);
			enemyObj.tag = "Enemy";
			enemyObj.transform.parent = EnemyContainer.transform;
			enemyObj.transform.localPosition = new Vector2 (-130, PositionY);
			enemyObj.transform.localScale = new Vector2 (1, 1);
			enemyObj.GetComponent<UISprite> ().enabled = true;
			enemyObj.GetComponent<Movement> ().enabled = true;						

			childObj = ChooseRandomEnemy (Enemy);
			childObj.tag = "ChildEnemy";
			childObj.transform.parent = enemyObj.transform;
			childObj.GetComponent<Movement> ().enabled = false;
			childObj.transform.localPosition = new Vector2 (180, 0);
			childObj.GetComponent<UISprite>().enabled = true;
			childObj.transform.localScale = new Vector2 (1, 1);

			break;
		case 5:
			enemyObj = ChooseRandomEnemy (Enemy);
			enemyObj.tag = "Enemy";
			enemyObj.transform.parent = EnemyContainer.transform;
			enemyObj.transform.localPosition = new Vector2 (-40, PositionY);
			enemyObj.transform.localScale = new Vector2 (1, 1);
			enemyObj.GetComponent<UISprite> ().enabled = true;
			enemyObj.GetComponent<Movement> ().enabled = true;

			childObj = ChooseRandomEnemy (Enemy);
			childObj.tag = "ChildEnemy";
			childObj.transform.parent = enemyObj.transform;
			childObj.GetComponent<Movement> ().enabled = false;
			childObj.transform.localPosition = new Vector2 (90, 0);
			childObj.GetComponent<UISprite>().enabled = true;
			childObj.transform.localScale = new Vector2 (1, 1);

			break;
		}

		// Only the parent is kept, so the next row is spaced from the parent's y.
		LastEnemyRendered = enemyObj;
	}

	/// <summary>
	/// Draws a random index. If that car is not parked at idlePositionX, it draws again recursively
	/// until it hits a parked one.
	/// </summary>
	public GameObject ChooseRandomEnemy(List<GameObject> enemies) {
		int listLength = enemies.Count;
		if (listLength < 8) {
			Debug.Log ("Please introduce atleast 8 enemy cars");
			return null;
		}

		int randomEnemy = UnityEngine.Random.Range (0, listLength);

		GameObject enemy = enemies [randomEnemy];

		if (enemy.transform.localPosition.x != idlePositionX) {
			enemy = ChooseRandomEnemy (enemies);
		}

		return enemy;
	}

	/// <summary>
	/// Replaces only y and keeps x and z. The next row is placed relative to this y, so it moves
	/// with it.
	/// </summary>
	public void ChangeYLastEnemyRendered(float y) {
		LastEnemyRendered.transform.localPosition = new Vector3 (LastEnemyRendered.transform.localPosition.x, y, LastEnemyRendered.transform.localPosition.z);
		Debug.Log ("Changed " + LastEnemyRendered.transform.localPosition);
	}

	public void IncrementCounter() {
		EnemyCounter++;
	}
}
