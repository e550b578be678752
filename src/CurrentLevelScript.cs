using UnityEngine;
using UnityEngine.UI;

public class CurrentLevelScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Set only at start, so a level change shows only after Start runs again.
        GetComponent<Text>().text = "LVL. " + GameData.getInstance().currentLvl.ToString();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
