/*
 * Any collision starts the first child spinning about y at degPerSec for spinTime seconds. A new
 * collision during a spin resets the timer and so extends the spin.
 */
using UnityEngine;

public class revolvingDoor : MonoBehaviour
{

    private bool spinning;
    private Transform revolver;

    private float spinTimer;
    public float spinTime;
    public float degPerSec;

    // Use this for initialization
    void Start()
    {
        spinning = false;
        revolver = transform.GetChild(0);
    }

    // Update is called once per frame
    void Update()
    {
        if (spinning)
        {
            Spin();
        }
    }

    void OnCollisionEnter(Collision other)
    {
        spinning = true;
        spinTimer = 0.0f;
    }

    void Spin()
    {
        revolver.Rotate(new Vector3(0.0f, degPerSec * Time.deltaTime, 0.0f));
        spinTimer += Time.deltaTime;

        // Example: degPerSec 90 and spinTime 2 turn it about 180 degrees.
        if (spinTimer > spinTime)
        {
            spinTimer = 0.0f;
            spinning = false;
        }
    }
}
