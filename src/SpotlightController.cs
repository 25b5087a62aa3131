/*
 * Rotates this object about its y axis from start toward end over duration seconds, then loads the
 * start menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpotlightController : MonoBehaviour
{
    public float start;
    public float end;
    public float duration;
    private float degreesPerSec;
    private float distance;
	
	// Use this for initialization
	void Start ()
    {
        // Example: start 0, end 90 and duration 3 give 30 degrees per second.
        degreesPerSec = (end - start) / duration;
	}
	
	// Update is called once per frame
	void Update ()
    {
        RotateSpot();
	}

    void RotateSpot()
    {
        if(distance < (end - start))
        {
            var amount = Vector3.up * (degreesPerSec * Time.deltaTime);

            transform.Rotate(amount);
            distance += amount.y;
        }
        else
        {
            SceneManager.LoadScene("Start_menu");
        }
    }
}
