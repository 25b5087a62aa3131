/*
 * First-person controller kept across scene loads, with a static created flag so that any second
 * copy destroys itself in Awake. Update runs a movement state machine, in which each state picks
 * what runs this frame: the key reader, the mouse reader, rotation, the position step, float, zip
 * or the intro walk. The public methods let other objects switch states. The key and mouse readers
 * only record the movement and turning vectors, and MovePlayer and RotatePlayer apply them
 * afterward, so the readers must run first within a frame.
 */
using UnityEngine;

public class FPSController : MonoBehaviour
{
    public static bool created = false;

    enum MoveStates
    {
        /// <summary>
        /// NORMAL walks, jumps and plays steps; MLOCKED only turns; MRLOCKED does nothing; ONBOAT
        /// walks at a fixed height with a drift; LEVITATE and ZIP move along a set direction while
        /// turning; SLIDE walks without jumping or step sounds; INTRO_ANIM walks forward until z
        /// reaches 1.
        /// </summary>
        NORMAL, MLOCKED, MRLOCKED, ONBOAT, LEVITATE, ZIP, SLIDE, INTRO_ANIM
    }

    public float speed, sprintSpeed, alteredSpeed;
    public float turnSpeed; //cam movement
    public float jumpFloat;
    public float maxAngle; //keep player from flipping the x value of the cam
    /// <summary>
    /// Cleared by a jump and set again by any collision, so the player can't jump again in mid air.
    /// </summary>
    bool canJump = true;

    public AudioClip[] grassSteps;
    public float stepRate, sprintStepRate;
    /// <summary>
    /// stepIndex is advanced before each play, so with two or more clips the first step heard is
    /// clip 1, not clip 0.
    /// </summary>
    float stepCounter; int stepIndex;
    AudioSource audioS;

    Transform camTransform;
    Vector2 waterCurrent;

    public float zipSpeed;

    MoveStates myState;
    /// <summary>
    /// State that LockMovementAndRotation(false) returns to.
    /// </summary>
    MoveStates tempMoveState;

    /// <summary>
    /// Local offset for this frame, already scaled by speed and deltaTime; Update also tests it to
    /// decide whether to play step sounds.
    /// </summary>
    public Vector3 movement;
    float tempSpeed;
    Vector3 turning;
    float tempStep;

    /// <summary>
    /// Height held while ONBOAT, captured when LockHeight locks it.
    /// </summary>
    float permaHeight;

    float levitateSpeed;
    Vector3 zipDir;

    void Awake()
    {
        if (!created)
        {
            created = true;
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }

    void Start()
    {
        DontDestroyOnLoad(transform.gameObject);
        audioS = transform.GetComponent<AudioSource>();
        camTransform = transform.Find("Camera");
        Cursor.lockState = CursorLockMode.Locked;
    }

    private void Update()
    {
        switch (myState)
        {
            case MoveStates.NORMAL:
            {
                    GetKeyInput();
                    GetMouseInput();
                    RotatePlayer();
                    MovePlayer();
                    // GetKeyInput zeroes movement when no direction key is held, so steps play
                    // only while walking.
                    if (movement != Vector3.zero)
                    {
                        MakeStepSounds();
                    }
                break;
            }
            case MoveStates.MLOCKED:
            {
                    GetMouseInput();
                    RotatePlayer();
                    break;
            }
            case MoveStates.MRLOCKED:
            {
                break;
            }
            case MoveStates.ONBOAT:
            {
                    GetKeyInput();
                    GetMouseInput();
                    RotatePlayer();
                    MovePlayer();
                    break;
            }
            case MoveStates.LEVITATE:
            {
                    GetMouseInput();
                    RotatePlayer();
                    Float();
                    break;
            }
            case MoveStates.ZIP:
            {
                    GetMouseInput();
                    RotatePlayer();
                    Zip();
                    break;
            }
            case MoveStates.SLIDE:
                {
                    GetKeyInput();
                    GetMouseInput();
                    RotatePlayer();
                    MovePlayer();
                    break;
                }
            case MoveStates.INTRO_ANIM:
                {
                    IntroAnim();
                    break;
                }
            default:
            {
                break;
            }
        }
    }

    void GetKeyInput() //will not move the player, just record the movement.
    {
        if (Input.GetKey(KeyCode.LeftShift))
        {
            tempSpeed = sprintSpeed;
        }
        else
        {
            tempSpeed = speed;
        }

        // Reset each frame so that released keys stop the player at once.
        movement = Vector3.zero;
        // W wins over S and A over D when both are held; W plus A adds two full-speed vectors, so
        // diagonal walking is about 1.41 times faster.
        if (Input.GetKey(KeyCode.W))
        {
            movement += Vector3.forward * tempSpeed * Time.deltaTime;
        }
        else if (Input.GetKey(KeyCode.S))
        {
            movement += Vector3.back * tempSpeed * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.A))
        {
            movement += Vector3.left * tempSpeed * Time.deltaTime;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            movement += Vector3.right * tempSpeed * Time.deltaTime;
        }

        // Jumping is allowed only in NORMAL, so ONBOAT and SLIDE, which also read keys, can't
        // jump.
        if (Input.GetKeyDown(KeyCode.Space) && myState == MoveStates.NORMAL && canJump == true)
        {
            // Replaces the whole velocity, dropping any horizontal or falling velocity the body
            // had at that moment.
            transform.GetComponent<Rigidbody>().velocity = Vector3.up * jumpFloat;
            canJump = false;
        }
    }

    void GetMouseInput()
    {
        turning = Vector3.zero;
        //read x and y axis
        float mouseX = Input.GetAxis("Mouse X");
        // Inverted so that moving the mouse up gives a negative x rotation, which pitches the
        // camera up.
        float mouseY = Input.GetAxis("Mouse Y") * -1;

        //cacluate the amount of rotation and save it into a vector3
        turning.x = mouseY * turnSpeed;
        turning.y = mouseX * turnSpeed;
    }

    void MovePlayer()
    {
        //use quaternions to rotate the movement vector, and move the player based on it.
        //apply the camera's yaw to the movement, so the player walks flat whatever the pitch
        transform.position += Quaternion.Euler(0f, camTransform.eulerAngles.y, 0f) * movement;
        // On the boat the current drifts the player by waterCurrent units per second on x and z,
        // and y is forced back to permaHeight so neither walking nor gravity changes height.
        if (myState == MoveStates.ONBOAT)
        {
            transform.position += new Vector3(waterCurrent.x, 0, waterCurrent.y) * Time.deltaTime;
            transform.position = new Vector3(transform.position.x, permaHeight, transform.position.z);
        }
    }

    void Float()
    {
        transform.position += Vector3.up * Time.deltaTime * levitateSpeed;
    }

    void Zip()
    {
        transform.position += zipDir * Time.deltaTime * zipSpeed;
    }

    void RotatePlayer()
    {
        // applies the turning vector to the transform .
        camTransform.eulerAngles += turning;

        // Euler x reads back in 0 to 360, so looking down gives small values and looking up gives
        // values just under 360; with maxAngle 80, 95 is clamped to 80 and 270 to 280, and roll is
        // reset to 0.
        float x = camTransform.eulerAngles.x;

        //clamps camera rotation
        if (x > maxAngle  && x < 180f)
            camTransform.eulerAngles = new Vector3(maxAngle, camTransform.eulerAngles.y, 0f);
        else if (x > 180f && x < 360f - maxAngle)
            camTransform.eulerAngles = new Vector3(360 - maxAngle, camTransform.eulerAngles.y, 0f);
    }

    void MakeStepSounds()
    {
        if (Input.GetKey(KeyCode.LeftShift))
        {
            tempStep = sprintStepRate;
        }
        else
        {
            tempStep = stepRate;
        }
        stepCounter += Time.deltaTime;
        // tempStep is the number of seconds between steps, and sprinting uses sprintStepRate.
        if (stepCounter > tempStep)
        {
            stepCounter = 0f;
            // Cycles through grassSteps in order and wraps back to the first clip.
            if (stepIndex < grassSteps.Length - 1)
            {
                stepIndex += 1;
            }
            else
            {
                stepIndex = 0;
            }
            audioS.clip = grassSteps[stepIndex];
            audioS.Play();
        }
    }

    public void LockMovementAndRotation(bool isLocked)
    {
        if (isLocked)
        {
            // Saves the prior state for unlocking; locking again while locked keeps it, so one
            // unlock restores movement.
            if (myState != MoveStates.MRLOCKED) tempMoveState = myState;
            myState = MoveStates.MRLOCKED;
        }
        else
        {
            // Restores the saved state; unlocking without an earlier lock gives NORMAL, the enum's
            // default.
            myState = tempMoveState;
        }
    }

    /// <summary>
    /// Unlocking always goes to NORMAL, whatever the state was before the lock.
    /// </summary>
    public void LockMovement(bool isLocked)
    {
        if (isLocked)
        {
            myState = MoveStates.MLOCKED;
        }
        else
        {
            myState = MoveStates.NORMAL;
        }
    }

    public void LockHeight(bool isLocked, float xComp = 0, float yComp = 0)
    {
        if (isLocked)
        {
            myState = MoveStates.ONBOAT;
            // Captured at the moment of locking; MovePlayer holds the player at this height.
            permaHeight = transform.position.y;
            waterCurrent = new Vector2(xComp, yComp);
        }
        else
        {
            myState = MoveStates.NORMAL;
        }
    }

    public void AlteredState(bool altered)
    {
        if (altered)
        {
            // Both walking and sprinting use alteredSpeed, so Shift has no effect; turning this
            // off sets the fixed values 2 and 6 rather than whatever speed and sprintSpeed held
            // before.
            speed = alteredSpeed;
            sprintSpeed = alteredSpeed;
        }
        else
        {
            speed = 2f;
            sprintSpeed = 6f;
        }
    }

    /// <summary>
    /// The parameter hides the speed field, so only levitateSpeed changes; the kinematic body stops
    /// gravity from working against the upward motion.
    /// </summary>
    public void Levitate(float speed)
    {
        levitateSpeed = speed;
        myState = MoveStates.LEVITATE;
        transform.GetComponent<Rigidbody>().isKinematic = true;
    }

    public void SetNormalMovement()
    {
        // Undoes the kinematic body set by Levitate, ZipLine or Credits.
        transform.GetComponent<Rigidbody>().isKinematic = false;
        transform.GetComponent<Rigidbody>().useGravity = true;
        myState = MoveStates.NORMAL;
    }

    /// <summary>
    /// direction is used as given, so its length also scales the zip speed.
    /// </summary>
    public void ZipLine(Vector3 direction)
    {
        myState = MoveStates.ZIP;
        transform.GetComponent<Rigidbody>().isKinematic = true;
        zipDir = direction;
        print("started zipping");
    }

    public void SetSlideyMovement()
    {
        transform.GetComponent<Rigidbody>().isKinematic = false;
        transform.GetComponent<Rigidbody>().useGravity = true;
        myState = MoveStates.SLIDE;
    }

    /// <summary>
    /// Walks forward at 1 unit per second until z reaches 1, then hands over to normal movement;
    /// starting at z = -4 this takes about 5 seconds.
    /// </summary>
    public void IntroAnim()
    {
        if (transform.position.z < 1)
        {
            transform.position += Vector3.forward * Time.deltaTime;
        }
        else
        {
            SetNormalMovement();
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // Any collision, walls included, restores the jump.
        canJump = true;
    }
}
