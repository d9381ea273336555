/*
 * A trigger zone that recycles enemies. Its behaviour depends on the parent's name. Under
 * "StarterBucket" an enemy is parked off-screen and the start screen spawns the next one. Under
 * "EnemyContainer" the passed enemy is counted, parked and replaced. A ChildEnemy is moved into
 * the container and retagged as a normal Enemy.
 */
using UnityEngine;

public class Repeater : MonoBehaviour 
{

    GameObject Container;
	// Use this for initialization
	void Start () 
    {
        // The container is cached only when the parent is EnemyContainer; the ChildEnemy branch
        // relies on it.
        if (transform.parent.name == "EnemyContainer")
        {
            Container = transform.parent.gameObject;
        }	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Enemy")
        {
            switch (transform.parent.name)
            {
                case "StarterBucket":
                    // x = 500 puts the enemy beside the play area instead of destroying it, so it
                    // can be reused.
                    col.transform.localPosition = new Vector3(500, 0, 0);
                    StartGameController.startGameControllerObj.NextEnemy();
                    break;

                case "EnemyContainer":
                    // As in EnemyMovement, the count is raised before the next enemy is requested.
                    EnemyController.EnemyCounter++;
                    col.transform.localPosition = new Vector3(500, 0, 0);
                    EnemyController.enemyControllerObj.InitiateNextEnemy();
                    break;

                default:
                    break;
            }
        }
        else if (col.tag == "ChildEnemy")
        {

            // Reparenting and retagging to "Enemy" means a later hit on this trigger takes the
            // Enemy branch and recycles it.
            col.transform.SetParent(Container.transform);
            col.transform.localPosition = new Vector3(500, 0, 0);
            col.transform.tag = "Enemy";
        }

        
    }
}
