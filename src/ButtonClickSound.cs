using UnityEngine;

public class ButtonClickSound : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// Meant for a button event. Nothing plays while audio is off.
    /// </summary>
    public void playSound()
    {
        if (GameData.getInstance().audioOn)
            GetComponent<AudioSource>().Play();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
