using UnityEngine;

/// <summary>
/// Lights up when clicked from within range and signals the elevator, but only when it is idle.
/// </summary>
public class button : MonoBehaviour {
    private bool withinRange;
    
    public Material[] mats;
    public string id;
    public bool active;
    public float rayLength;
    public float buttonRadius;

    private elevator myElevator;
    public bool insideButton;
    
    void Start() {
        withinRange = false;
        // Needs an object tagged "elevator" with an elevator component.
        myElevator = GameObject.FindWithTag("elevator").GetComponent<elevator>();
    }

    void Update() {
        //checks when player clicks
        if (withinRange && !active &&  Input.GetMouseButtonUp(0) && CheckAllignment()) {
            //turns on button if aligned to crosshair
            ActivateButton();
        }
    }

    void OnTriggerEnter(Collider other) {
        withinRange = true;
    }
    
    void OnTriggerExit(Collider other) {
        withinRange = false;
    }

    bool CheckAllignment() {
        Vector3 pInit = Vector3.forward * rayLength;
        Vector3 pDir = Quaternion.Euler(Camera.main.transform.eulerAngles) * pInit;

        Vector3 origin = Camera.main.transform.position;

        //calculates how many rayLengths will fit and loops rayLengths number of times
        int n = 0;
        // Unlike the other aim checks, range is the distance to the button plus its radius, so the
        // ray never samples past it.
        float totalRange = (transform.position - origin).magnitude + buttonRadius;
        float distance = 0f;

        while (rayLength * n <= totalRange) {
            //if distance between two vectors (origin and end of ray) is less than radius it returns true
            distance = (transform.position - (origin + pDir * n)).magnitude;
            if (distance <= buttonRadius) {
                return true;
            }
            n++;
        }
        
        return false;
    }

    public void ResetButton() {
        active = false;
        transform.GetComponent<MeshRenderer>().material = mats[0];
    }

    /// <summary>
    /// The button stays lit even if the elevator is busy and ignores the press; ResetButton turns
    /// it back.
    /// </summary>
    public void ActivateButton() {
        active = true;
        transform.GetComponent<MeshRenderer>().material = mats[1];
        transform.GetComponent<AudioSource>().Play();

        if (myElevator.state == elevator.LiftStates.CHILL) {
            myElevator.InterruptSignal(id, insideButton);
        }
    }
    
}
