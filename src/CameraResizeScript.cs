/*
 * Keeps the camera at a fixed angle from a balloon, at the distance where desWidth world units
 * fill the view's width, and aims it at the balloon. Update does this only while the balloon is
 * alive and has not won. In the balloon menu before the game starts, it tracks a point 90 units
 * below the balloon instead.
 */
using UnityEngine;

public class CameraResizeScript : MonoBehaviour {

    public GameObject balloon;
    public float desWidth;
    public float angle;

    BalloonData bd;
    Camera mainCamera;
    Vector3 offset;

    GameData gd;

    void resizeCamera()
    {
        // gd is first set here, so Start must call resizeCamera before Update reads gd.
        gd = GameData.getInstance();
        float desHeight = desWidth / mainCamera.aspect;
        // Half the height over the tangent of half the vertical field of view: width 10, aspect 2
        // and 60° give 2.5 / 0.577 ≈ 4.33.
        float desDistance = desHeight * 0.5f / Mathf.Tan(mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        offset.y = -desDistance * Mathf.Cos(angle);
        offset.z = -desDistance * Mathf.Sin(angle);
    }

    // Use this for initialization
    void Start () {
        bd = balloon.GetComponent<BalloonData>();
        offset = new Vector3(0, 0, 0);
        mainCamera = GetComponent<Camera>();
        resizeCamera();
    }
	
	// Update is called once per frame
	void Update () {
		if (bd.alive && !bd.won)
        {
            if (!gd.gameStarted && gd.inBalloonMenu)
            {
                resizeCamera();
                transform.position = new Vector3(offset.x, balloon.transform.position.y - 90 + offset.y, balloon.transform.position.z + offset.z);
                transform.LookAt(new Vector3(0, balloon.transform.position.y - 90, balloon.transform.position.z) );
            } else
            {
                resizeCamera();
                transform.position = new Vector3(offset.x, balloon.transform.position.y + offset.y, balloon.transform.position.z + offset.z);
                transform.LookAt(new Vector3(0, balloon.transform.position.y, balloon.transform.position.z));
            }
        }
    }
}
