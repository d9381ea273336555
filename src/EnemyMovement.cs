/*
 * Drives one falling enemy while the game runs. Each frame it moves down at the shared speed. Once
 * it drops below -50 it counts itself as passed, asks the container's EnemyController for the next
 * enemy, and then removes itself.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour {

	EnemyController RefEnemyController;
	// Use this for initialization
	void Start () {

        // The enemy is looked up through this fixed scene path, so it must exist before Start
        // runs.
        RefEnemyController = GameObject.Find("BottomAnchor/EnemyContainer").GetComponent<EnemyController>();

	}

	// Update is called once per frame
	void Update () {
		if(GameDataController.GameStatus)
		{
			MoveEnemy();
			CheckForDestroy();
		}

	}

	void MoveEnemy()
	{
		transform.localPosition = new Vector2(transform.localPosition.x,transform.localPosition.y-Time.deltaTime*GameDataController.Speed);

	}

	void CheckForDestroy()
	{
		// Counting and spawning happen before Destroy, so the next enemy is queued even though
		// this object is about to go away.
		if(transform.localPosition.y<-50)
		{
			EnemyController.EnemyCounter++;
			RefEnemyController.InitiateNextEnemy();
			Destroy(gameObject);
		}
	}
}
