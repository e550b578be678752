using UnityEngine;

public class RandomSkyBoxScript : MonoBehaviour
{
    public Material[] skyboxes;

    // Start is called before the first frame update
    void Start()
    {
        // The int upper bound is exclusive, and an empty array throws here.
        GetComponent<Skybox>().material = skyboxes[Random.Range(0,skyboxes.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
