using UnityEngine;

public class IglooGlitch : MonoBehaviour
{
    public Material glitchMat;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // The object is destroyed at the end of the frame, so the material line below still runs
        // on it.
        GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
        Destroy(transform.gameObject);
        transform.GetComponent<MeshRenderer>().materials[1] = glitchMat;
    }
}
