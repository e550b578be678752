using UnityEngine;

public class PowerupParticleScript : MonoBehaviour
{
    private ParticleSystem ps;
    bool inPowerup = false;

    private GameData gd;

    // Start is called before the first frame update
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
        gd = GameData.getInstance();
    }

    // Update is called once per frame
    void Update()
    {
        // The local flag calls Play and Stop only when the powerup state changes, not every frame.
        if(!inPowerup && gd.inPowerup) {
            inPowerup = true;
            ps.Play();
        } else if(inPowerup && !gd.inPowerup) {
            inPowerup = false;
            ps.Stop();
        }
    }
}
