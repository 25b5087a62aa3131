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
        // The object is destroyed at the end of the frame, so the material lines below still run
        // on it. materials returns a copy, which is written back.
        GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
        Destroy(transform.gameObject);
        Material[] mats = transform.GetComponent<MeshRenderer>().materials;
        mats[1] = glitchMat;
        transform.GetComponent<MeshRenderer>().materials = mats;
    }
}
