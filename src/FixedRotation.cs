using UnityEngine;

public class FixedRotation : MonoBehaviour
{
    Quaternion initRot;
	// Use this for initialization
	void Start ()
    {
        initRot = transform.rotation;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Resets world rotation every frame so a parented object never turns with its parent.
        transform.rotation = initRot;
	}
}
