/*
 * Shows GameData's score on a Text, easing the displayed number toward it each frame. Each frame
 * closes 15% of a gap above 0.01, e.g. 0 to 100 shows 15, then 27.75. It snaps once closer, and
 * never follows a drop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreScript : MonoBehaviour
{
    float currentScore = 0f;

    private GameData gd;

    private Text uiText;

    // Start is called before the first frame update
    void Start()
    {
        gd = GameData.getInstance();
        currentScore = gd.currentScore;
        uiText = GetComponent<Text>();
        uiText.text = Mathf.Round(currentScore) + "";
    }

    // Update is called once per frame
    void Update()
    {
        if(currentScore + 0.01f < gd.currentScore) {
            currentScore = Mathf.Lerp(currentScore, gd.currentScore, 0.15f);
            uiText.text = Mathf.Round(currentScore) + "";
        }else if(currentScore < gd.currentScore) {
            currentScore = gd.currentScore;
            uiText.text = Mathf.Round(currentScore) + "";
        }
    }
}
