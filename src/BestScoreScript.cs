using UnityEngine;
using UnityEngine.UI;

public class BestScoreScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Read only once at start, so a new highscore shows only after Start runs again.
        GetComponent<Text>().text = GameData.getInstance().highscore.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
