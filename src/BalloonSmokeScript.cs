/*
 * Drives three nested smoke particle systems from the balloon's BalloonData. While the balloon is
 * pressed they loop and keep playing. Once it is released they stop looping, so the particles
 * already emitted play out. When the balloon is no longer alive, all three stop. Start needs a
 * child named "smoke" with children "Smoke" and "Smoke Puff" under it.
 */
using UnityEngine;

public class BalloonSmokeScript : MonoBehaviour {

    ParticleSystem smoke;
    ParticleSystem smoke2;
    ParticleSystem smoke3;

    BalloonData bd;

	// Use this for initialization
	void Start () {
        bd = GetComponent<BalloonData>();
        smoke = transform.Find("smoke").gameObject.GetComponent<ParticleSystem>();
        smoke2 = smoke.transform.Find("Smoke").GetComponent<ParticleSystem>();
        smoke3 = smoke.transform.Find("Smoke Puff").GetComponent<ParticleSystem>();
    }
	
	// Update is called once per frame
	void Update () {
        // The dead check returns first, so the later pressed branch can't restart smoke on a dead
        // balloon.
        if (!bd.alive)
        {
            smoke.Stop();
            smoke2.Stop();
            smoke3.Stop();
            return;
        }
		// Only the outer system's loop flag is checked here, so after the first release frame this
		// branch stops rewriting the modules.
		if (!bd.pressed && smoke.main.loop) {
            // The MainModule handle writes through to the particle system, so setting loop on this
            // local changes the system.
            ParticleSystem.MainModule main = smoke.main;
            main.loop = false;
            ParticleSystem.MainModule main2 = smoke2.main;
            main2.loop = false;
            ParticleSystem.MainModule main3 = smoke3.main;
            main3.loop = false;
        } else if (bd.pressed && !(smoke.main.loop && smoke2.main.loop && smoke3.main.loop))
        {
            ParticleSystem.MainModule main = smoke.main;
            main.loop = true;
            ParticleSystem.MainModule main2 = smoke2.main;
            main2.loop = true;
            ParticleSystem.MainModule main3 = smoke3.main;
            main3.loop = true;
        }

        if (bd.pressed)   {
            if (!smoke.isPlaying) smoke.Play();
            if (!smoke2.isPlaying) smoke2.Play();
            if (!smoke3.isPlaying) smoke3.Play();
        }

	}
}
