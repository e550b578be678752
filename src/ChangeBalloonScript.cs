/*
 * Moves the object between its starting position and the world point at the screen's bottom-left
 * corner as the balloon menu opens and closes. Once the game starts, it disables itself.
 */
using UnityEngine;

public class ChangeBalloonScript : MonoBehaviour {

    GameData gd;

    Vector3 endPoint;
    Vector3 startPoint;

	// Use this for initialization
	void Start () {
        gd = GameData.getInstance();
        startPoint = transform.position;
        endPoint = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -transform.position.z));
	}
	
	// Update is called once per frame
	void Update () {
        if (gd.gameStarted)
        {
            enabled = false;
            return;
        }
        Vector3 moveTo;
        if (gd.inBalloonMenu)
        {
            moveTo = endPoint;
        } else
        {
            moveTo = startPoint;
        }
        // The step is 100 units per frame and isn't scaled by deltaTime.
        transform.position = Vector3.MoveTowards(transform.position, moveTo, 100f);
	}
}
