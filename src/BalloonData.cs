/*
 * Per-balloon pressed, won and alive flags read by other components.
 */
using UnityEngine;

public class BalloonData : MonoBehaviour {
    public bool pressed;
    public bool won;
    public bool alive = true;
    public float aliveTime = -5;
    public bool smallWarning = false;
}
