/*
 * Moves the elevator to a requested height and cycles its doors through a state machine run in
 * Update. CHILL waits, MOVING steps toward destinationHeight, OPEN triggers the door animations
 * and holds them for doorHoldTime, and CLOSE triggers closing, resets the buttons and returns to
 * CHILL. InterruptSignal accepts requests only in CHILL, parsing the id as the target height and
 * mapping it to an index into doors. When the call came from inside, the player is carried by the
 * same step each frame.
 */
using UnityEngine;

public class elevator : MonoBehaviour
{
    public enum LiftStates
    {
        CHILL, MOVING, OPEN, CLOSE
    }

    public float moveSpeed, destinationHeight;
    public bool goingUp;

    /// <summary>
    /// Filled once in Start from the objects tagged button, so buttons created later are not reset.
    /// </summary>
    GameObject[] myCallButtons;
    button[] callButtons;

    public LiftStates state;

    public Transform[] doors;
    Animator anim8r;
    float doorTimer;
    public float doorHoldTime;

    int floorIndex;

    Transform player;
    bool playerInside;

    // Use this for initialization
    void Start ()
    {
        anim8r = transform.GetComponent<Animator>();
        myCallButtons = GameObject.FindGameObjectsWithTag("button");
        callButtons = new button[myCallButtons.Length];
        for (int i=0; i<myCallButtons.Length; i++)
        {
            callButtons[i] = myCallButtons[i].transform.GetComponent<button>();
        }

        player = GameObject.FindWithTag("player").transform;
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if (state == LiftStates.CHILL)
        {
        }
        else if (state == LiftStates.MOVING)
        {
            MoveElevator();
        }
        else if (state == LiftStates.OPEN)
        {
            OpenDoors();
        }
        else if (state == LiftStates.CLOSE)
        {
            // CLOSE lasts a single frame, because CloseDoors sets CHILL and the buttons are reset
            // in the same frame.
            CloseDoors();
            ClearCallButtons();
        }
    }

    public void InterruptSignal(string id, bool interior)
    {
        print("elevator received interrupt from id: " + id);
        playerInside = interior;
        if (state == LiftStates.CHILL)
        {
            state = LiftStates.MOVING;
            destinationHeight = float.Parse(id);
            // An equal height counts as going down, so MoveElevator snaps and opens straight away.
            if (destinationHeight > transform.position.y)
            {
                goingUp = true;
            }
            else
            {
                goingUp = false;
            }

            // Heights 0, 5, 8, 11 and 14 map to doors 0 to 4, so an id of "8" selects doors[2].
            if (destinationHeight == 0)
            {
                floorIndex = 0;
            }
            else if (destinationHeight == 5)
            {
                floorIndex = 1;
            }
            else if (destinationHeight == 8)
            {
                floorIndex = 2;
            }
            else if (destinationHeight == 11)
            {
                floorIndex = 3;
            }
            else if (destinationHeight == 14)
            {
                floorIndex = 4;
            }
            else
            {
                floorIndex = -1;
                print("error unknown destination height");
            }
        }
    }

    void MoveElevator()
    {
        if (goingUp)
        {
            // Each frame moves by moveSpeed times deltaTime and may overshoot, and the else branch
            // snaps to the exact height on the next frame; with moveSpeed 2 at 60 fps a step is
            // about 0.033.
            if (transform.position.y < destinationHeight)
            {
                transform.position += Vector3.up * moveSpeed * Time.deltaTime;

                if (playerInside)
                {
                    // Moves the player by the same step, so they keep their place relative to the
                    // cabin.
                    player.position += Vector3.up * moveSpeed * Time.deltaTime;
                }
            }
            else
            {
                transform.position = new Vector3(transform.position.x, destinationHeight, transform.position.z);
                state = LiftStates.OPEN;
            }
        }
        else
        {
            if (transform.position.y > destinationHeight)
            {
                transform.position += Vector3.down * moveSpeed * Time.deltaTime;

                if (playerInside)
                {
                    player.position += Vector3.down * moveSpeed * Time.deltaTime;
                }
            }
            else
            {
                transform.position = new Vector3(transform.position.x, destinationHeight, transform.position.z);
                state = LiftStates.OPEN;
            }
        }
    }

    void OpenDoors()
    {
        // A doorTimer of exactly 0 marks the first OPEN frame, when the triggers fire and the
        // sound plays once; the timer then counts up until it passes doorHoldTime and is reset to
        // 0 for the next stop.
        if (doorTimer == 0)
        {
            anim8r.SetTrigger("Door_open");
            doors[floorIndex].GetComponent<Animator>().SetTrigger("Door_open");
            doorTimer += Time.deltaTime;
            transform.GetComponent<AudioSource>().Play();
        }
        else if (doorTimer > doorHoldTime)
        {
            doorTimer = 0;
            state = LiftStates.CLOSE;
        }
        else
        {
            doorTimer += Time.deltaTime;
        }
    }

    void CloseDoors()
    {
        anim8r.SetTrigger("Door_close");
        doors[floorIndex].GetComponent<Animator>().SetTrigger("Door_close");
        state = LiftStates.CHILL;
    }

    void ClearCallButtons()
    {
        foreach (button callButton in callButtons)
        {
            callButton.ResetButton();
        }
    }
}
