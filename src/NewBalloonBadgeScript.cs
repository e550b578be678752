using UnityEngine;
using UnityEngine.UI;

public class NewBalloonBadgeScript : MonoBehaviour {
	GameData gd;

	// Use this for initialization
	void Start () {
		gd = GameData.getInstance ();
	}
	
	// Update is called once per frame
	void Update () {
		// The badge shows only on the menu with a new unlock; once hidden it stops updating and
		// stays hidden.
		if (gd.gameStarted || !gd.newBalloon) {
			GetComponent<Image> ().enabled = false;
			enabled = false;
			return;
		}
		if (gd.newBalloon) {
			GetComponent<Image> ().enabled = true;
		}
	}
}
