/*
 * Runs a five-second retry countdown on a UI circle. startRetryCircle resets the count to 5, shows
 * the circle and arms it. Each secondPassed call while armed lowers the count and updates the
 * timer text, and reaching zero hides the circle and fires restartLevel. clickedRetry and
 * stopRetry disarm it early.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RetryCircleScript : MonoBehaviour {

    bool inRetry = false;

    public UnityEvent restartLevel;
    public UnityEvent revivePlayer;

    private int numSeconds = 5;

    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {

    }

    public void clickedRetry() {

        // Clicks outside an active countdown are ignored.
        if (!inRetry)
            return;

        stopRetry();

       
    }

    public void secondPassed() {
        if (!inRetry)
            return;

        if (numSeconds > 0) {
            numSeconds--;
            transform.Find("timer_text").GetComponent<Text>().text = numSeconds.ToString();

            // From 5, the fifth call shows 0, hides the circle and invokes restartLevel.
            if(numSeconds == 0) {
                //TOO LATE!
                GetComponent<Animator>().SetBool("start_retry_circle", false);
                restartLevel.Invoke();
                inRetry = false;
            }
        }
    }

    public void stopRetry() {
        inRetry = false;
        GetComponent<Animator>().SetBool("start_retry_circle", false);
    }

    public void startRetryCircle() {
        numSeconds = 5;
        GetComponent<Animator>().SetBool("start_retry_circle", true);

        transform.Find("timer_text").GetComponent<Text>().text = numSeconds.ToString();
        inRetry = true;
    }
}
