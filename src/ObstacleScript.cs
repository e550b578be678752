/*
 * Breaks an obstacle apart once the balloon climbs past it. Update compares the shared GameData
 * height with the obstacle's middle each frame and calls explodeObstacle. That method turns off
 * the animator and colliders, releases every child rigidbody with random spin and impulse, and,
 * when audio is on, plays a break sound followed by a delayed wood sound.
 */
using UnityEngine;

public class ObstacleScript : MonoBehaviour {
    bool exploded = false;

    private GameData gd;

    public AudioClip[] woodSounds;
    public AudioClip[] breakSounds;

    AudioSource audioSource;

    public int obsheight = 100;

    // Use this for initialization
    void Start() {
        gd = GameData.getInstance();

        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update() {
        if (!exploded) {
            // During a powerup the balloon counts as 500 units higher, so obstacles break earlier;
            // obsheight / 2 is integer division, e.g. obsheight 100 at y 1000 breaks once the
            // balloon passes 1050 (or 550 in a powerup).
            if (gd.balloonY + (gd.inPowerup ? 500 : 0)> transform.position.y + obsheight / 2) {
                explodeObstacle();
            }
        }
    }

    private void playWoodSound() {
        if (gd.audioOn) {
            AudioClip clip = woodSounds[Random.Range(0, woodSounds.Length)];
            if (gd.inPowerup) {
                audioSource.volume = 0.1f;
            } else {
                audioSource.volume = 0.4f;
            }
            audioSource.PlayOneShot(clip);
        }
    }

    public void explodeObstacle() {
        // Set first so the Update check never fires a second explosion for this obstacle.
        exploded = true;

        Animator anim = GetComponent<Animator>();

        if (anim) {
            anim.enabled = false;
        }

        Rigidbody[] rbs = transform.GetComponentsInChildren<Rigidbody>();
        Collider[] cols = transform.GetComponentsInChildren<Collider>();

        // Colliders are disabled on every child so the loose pieces fly through other objects
        // instead of hitting them.
        for(int i = 0; i < cols.Length; i++) {
            cols[i].enabled = false;
        }

        // Points toward x = 0 from whichever side the obstacle stands on; sign2 below can still
        // flip it per piece.
        Vector3 onSide = transform.position.x < 0 ? Vector3.right : Vector3.left;

        for(int i = 0; i < rbs.Length; i++) {
            Rigidbody rb = rbs[i];

            rb.isKinematic = false;
            rb.useGravity = true;
            // Unparenting lets each piece fly independently of the obstacle's transform.
            rb.transform.parent = null;
           
            int sign = Random.value > 0.5f ? 1 : -1;
            int sign2 = Random.value > 0.5f ? 1 : -1;
            int sign3 = Random.value > 0.5f ? 1 : -1;
            int sign4 = Random.value > 0.5f ? 1 : -1;
            rb.AddTorque(sign * Random.Range(20.0f, 200.0f), sign3 * Random.Range(20.0f, 200.0f), sign4 * Random.Range(20.0f, 200.0f));
            rb.AddForce(Vector3.back * 350f + Vector3.up * Random.Range(-40f, 200f) + sign2 * onSide * Random.Range(10f, 140.0f), ForceMode.Impulse);
        }

        if (gd.audioOn) {
            AudioClip clip = breakSounds[Random.Range(0, breakSounds.Length)];
            if (gd.inPowerup) {
                audioSource.volume = 0.1f;
            } else {
                audioSource.volume = 0.4f;
            }
            audioSource.PlayOneShot(clip);

            // Called by method name after 0.2 to 0.5 seconds; playWoodSound checks audioOn again,
            // so turning audio off during the delay silences it.
            Invoke("playWoodSound", Random.Range(0.2f, 0.5f));
        }
    }
}
