/*
 * Once any collider enters its trigger, the platform locks player movement and carries itself and
 * the player upward at speed units per second. After trollTime seconds of moving it stops in DONE
 * and reports the bug to the outro UI.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
    private enum PlatStates
    {
        CHILL,
        MOVE,
        DONE
    }

    private PlatStates myState;

    private float speed = 2.0f;
    public float trollTime = 10.0f;
    private float trollTimer = 0.0f;

    private Transform player;
    private Vector3 direction;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindWithTag("player").transform;
        direction = Vector3.up;
    }

    // Update is called once per frame
    void Update()
    {
        switch (myState)
        {
            case PlatStates.CHILL:
                break;
            case PlatStates.MOVE:
                MovePlatform();
                break;
            case PlatStates.DONE:
                break;
            default:
                break;
        }
    }

    void MovePlatform()
    {
        // The player gets the same offset as the platform, so the gap between them stays constant.
        // With the defaults (2 units per second for 10 seconds) both rise about 20 units.
        player.position += direction * Time.deltaTime * speed;
        transform.position += direction * Time.deltaTime * speed;

        trollTimer += Time.deltaTime;

        if (trollTimer > trollTime)
        {
            print("acknowledged");
            myState = PlatStates.DONE;
            GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
        }
    }

    /// <summary>
    /// Any collider starts the rise; the player is moved directly, not by physics.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        player.GetComponent<FPSController>().LockMovement(true);
        myState = PlatStates.MOVE;
    }
}
