using UnityEngine;

public class RandomSkyBoxScript : MonoBehaviour
{
    public Material[] skyboxes;

    // Start is called before the first frame update
    void Start()
    {
        Skybox sb = GetComponent<Skybox>();
        // The int upper bound is exclusive, and an empty array throws here.
        sb.material = skyboxes[Random.Range(0,skyboxes.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
