/*
 * Fills a slider with the balloon's climb from minY up to the maxY stored when the level was
 * built, labels it with the current and next level numbers, and jumps to full once the level is
 * won.
 */
using UnityEngine.UI;
using UnityEngine;

public class LevelProgressBarScript : MonoBehaviour {
	GameData gd;

	Slider pb;
	Text startLevel;
	Text endLevel;
	float currentPercent;

	// Use this for initialization
	void Start () {
		gd = GameData.getInstance ();

		pb = GetComponent<Slider> ();
		startLevel = transform.Find ("start_level").GetComponent <Text> ();
		endLevel = transform.Find ("end_level").GetComponent<Text> ();

		startLevel.text = gd.currentLvl.ToString ();
		endLevel.text = (gd.currentLvl + 1).ToString ();
	}
	
	// Update is called once per frame
	void Update () {
		float c = 0;
		if (gd.won) {
			c = 1;
		} else {
			c = (gd.balloonY - gd.minY) / (gd.maxY - gd.minY);
		}

		// More than 0.01 behind the target, the bar moves 15% of the remaining way each frame, so
		// 0.2 heading for 0.6 becomes 0.26; otherwise, including any drop, it snaps to the target.
		if (currentPercent + 0.01f < c) {
			currentPercent = Mathf.Lerp (currentPercent, c, 0.15f);
			pb.value = Mathf.Max (0, Mathf.Min (1, currentPercent));
		} else {
			currentPercent = c;
			pb.value = c;
		}
	}
}
