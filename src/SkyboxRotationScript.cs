using UnityEngine;

public class SkyboxRotationScript : MonoBehaviour {

    private float rot = 0f;

    public float spin_speed = 2f;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // Degrees per frame, not per second, so the spin rate follows the frame rate.
        rot += spin_speed;
        transform.rotation = Quaternion.Euler(0, rot, 0);
    }
}
