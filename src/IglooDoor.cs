using UnityEngine;
using UnityEngine.SceneManagement;

public class IglooDoor : MonoBehaviour
{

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
        print("reached door");
        TakeALeap();
    }

    /// <summary>
    /// Player lookups after LoadScene still find the current scene's objects, because the load
    /// finishes on a later frame.
    /// </summary>
    void TakeALeap()
    {
        SceneManager.LoadScene("Sky_dive");

        Transform player = GameObject.FindWithTag("player").transform;

        // The player sits 100 units above the origin with movement locked.
        player.position = Vector3.up * 100f;

        player.GetComponent<FPSController>().LockMovement(true);
    }
}
