/*
 * Hides the menu canvas for good once GameData reports that the game has started, and hides it
 * only while the balloon menu is open.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {
	bool gameStarted = false;
	GameData gd;

	// Use this for initialization
	void Start () {
		gd = GameData.getInstance ();
	}
	
	bool hidden = false;

	// Update is called once per frame
	void Update () {
		if (!gameStarted && gd.gameStarted) {
			gameStarted = true;
			GetComponent<Canvas> ().enabled = false;
			// Disabling the component stops Update from running after the canvas is hidden.
			enabled = false;
		}
		if (gd.inBalloonMenu && !hidden) {
			GetComponent<Canvas> ().enabled = false;
			hidden = true;
		} else if (hidden && !gd.inBalloonMenu) {
			GetComponent<Canvas> ().enabled = true;
			hidden = false;
		}
	}
}
