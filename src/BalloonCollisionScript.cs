using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// What the balloon touches: the finish wins the level, the power-up starts, and anything else is
/// an obstacle that pops the balloon, except during a power-up or just after a revive.
/// </summary>
public class BalloonCollisionScript : MonoBehaviour {
    const float POWERUP_TIME = 3f;
    const float REVIVE_GRACE = 2f;
    const float WIN_RESTART_TIME = 1f;

    public ParticleSystem explosion;

    public UnityEvent levelWon;

    BalloonData bd;
    GameData gd;

    // Use this for initialization
    void Start () {
        bd = GetComponent<BalloonData>();
        gd = GameData.getInstance();
    }

    void OnTriggerEnter(Collider other) {
        if (!bd.alive || bd.won) {
            return;
        }
        if (other.CompareTag("Finish")) {
            bd.won = true;
            gd.won = true;
            gd.currentLvl++;
            gd.saveData();
            Invoke("finishLevel", WIN_RESTART_TIME);
        } else if (other.CompareTag("Powerup")) {
            gd.inPowerup = true;
            Destroy(other.gameObject);
            Invoke("endPowerup", POWERUP_TIME);
        } else if (!gd.inPowerup && Time.time > bd.aliveTime + REVIVE_GRACE) {
            popBalloon();
        }
    }

    void finishLevel() {
        levelWon.Invoke();
    }

    void endPowerup() {
        gd.inPowerup = false;
    }

    /// <summary>
    /// The balloon dies where it is, as it does when it shrinks away, so that
    /// DragScript.returnBalloon can bring it back; the lose screen follows 1 s later.
    /// </summary>
    public void popBalloon() {
        DragScript ds = GetComponent<DragScript>();
        Rigidbody rb = GetComponent<Rigidbody>();
        bd.alive = false;
        GetComponent<CapsuleCollider>().enabled = false;
        rb.velocity = Vector3.zero;
        rb.isKinematic = true;
        rb.useGravity = false;
        ds.hideBalloon();
        explosion.Play();
        ds.Invoke("ShowEndCard", 1f);
    }

    /// <summary>
    /// Meant for ChangeBalloonMenuScript.changeBalloonCB: the chosen balloon's material and the
    /// colours it pops in.
    /// </summary>
    public void changeBalloon(BalloonSelection bs) {
        transform.Find("balloon_model").GetComponent<MeshRenderer>().material = bs.balloon_mat;
        ParticleSystem.MainModule main = explosion.main;
        main.startColor = new ParticleSystem.MinMaxGradient(bs.explosionStartColor, bs.explosionEndColor);
    }
}
