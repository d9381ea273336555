/*
 * Scrolls one road bar downward and wraps it above its partner bar when it leaves the bottom. For
 * bars not tagged "Demo", the speed rises slowly toward 700 and is published as
 * GameDataController.Speed. Other scripts read that value for enemy movement and scoring.
 */
using UnityEngine;

public class MoveBar : MonoBehaviour {
    public float TargetPosition;
    public float Speed;
    
    public GameObject TargetBar;

    // Use this for initialization
	void Start()
    {
        // A bar starting below 700 without the Demo tag begins at 400. A Demo bar, or one at 700
        // or more, is set to 300.
        if (Speed < 700 && this.transform.tag != "Demo")
        {
            Speed = 400f; 
        }
        else
        {
            Speed = 300;
        }
        Application.targetFrameRate = 60;
    }

	// Update is called once per frame
    void LateUpdate()
    {
        if (GameDataController.GameStatus)
        {
            if (Speed < 700 && this.transform.tag != "Demo")
            {
                // Each frame closes 0.1% of the gap to 700. From 400, the first step adds 0.3,
                // plus the extra 0.001.
                Speed = Mathf.Lerp(Speed, 700, 0.001f);
                Speed += 0.001f;
                GameDataController.Speed = Speed;
            }
            Move();

        }
    }

    void Move()
    {


        // Once the bar reaches -TargetPosition, it jumps to TargetPosition above TargetBar, so two
        // bars that target each other form a continuous loop.
        if (transform.localPosition.y <= (-1 * TargetPosition))
        {
            transform.localPosition = new Vector2(transform.localPosition.x, TargetBar.transform.localPosition.y + TargetPosition);
        }
        else
        {
            transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y - Time.deltaTime * Speed);
        }

    }  
	
}
