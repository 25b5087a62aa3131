/*
 * Opens and closes a pause canvas with Escape and slides between a main panel and a help panel.
 * PauseGame and ResumeGame switch the cursor lock, canvas, player input lock, player physics and
 * the static paused flag together. ShowHelpMenu and ShowPauseMenu only pick a sign for
 * scrollSpeed; Scroll then moves both panels sideways until scrollDistance is covered and returns
 * to ACTIVE. SaveAndExit loads the office, puts the player at the stored checkpoint, clears
 * equipment and the level manager, then saves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseUI : MonoBehaviour
{
    public static bool paused = false;

    private Transform pause_main;
    private Transform pause_help;

    private enum PauseState
    {
        CHILL,
        ACTIVE,
        SCROLL
    };

    /// <summary>
    /// Defaults to CHILL, the first enum member, so the game starts unpaused.
    /// </summary>
    private PauseState myState;

    public float scrollSpeed;
    /// <summary>
    /// This is also the x at which ResetGUI parks the help panel, so one leftward scroll of 800
    /// brings help to 0 and moves main to -800.
    /// </summary>
    public float scrollDistance = 800.0f;
    private float scrollTracker;

    private Transform player;

    // Use this for initialization
    void Start()
    {
        pause_main = transform.Find("Pause_Main");
        pause_help = transform.Find("Pause_Help");

        player = GameObject.FindWithTag("player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        switch (myState)
        {
            case PauseState.CHILL:
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    PauseGame();
                }
                break;
            case PauseState.ACTIVE:
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    ResumeGame();
                    // Escape is only handled in ACTIVE, so it is ignored while a scroll is
                    // running.
                    ResetGUI(); // reset the GUI to what it originally was

                }
                break;
            case PauseState.SCROLL:
                Scroll();
                break;
            default:
                break;
        }
    }

    public void PauseGame()
    {
        Cursor.lockState = CursorLockMode.None;

        GetComponent<Canvas>().enabled = true;
        player.GetComponent<FPSController>().LockMovementAndRotation(true);

        player.GetComponent<Rigidbody>().isKinematic = true;
        myState = PauseState.ACTIVE;
        paused = true;
    }

    public void ResumeGame()
    {
        Cursor.lockState = CursorLockMode.Locked;

        GetComponent<Canvas>().enabled = false;
        player.GetComponent<FPSController>().LockMovementAndRotation(false);

        player.GetComponent<Rigidbody>().isKinematic = false;
        myState = PauseState.CHILL;
        paused = false;
    }

    public void ShowHelpMenu()
    {
        // A negative speed moves the panels left, bringing help in from +scrollDistance; Abs makes
        // the sign right whatever value scrollSpeed had before.
        scrollSpeed = -1.0f * Mathf.Abs(scrollSpeed);
        myState = PauseState.SCROLL;
    }

    public void ShowPauseMenu()
    {
        scrollSpeed = Mathf.Abs(scrollSpeed);
        myState = PauseState.SCROLL;
    }

    void Scroll()
    {
        // The tracker adds the absolute step, so it counts up in either direction. Example:
        // scrollSpeed 1600 and deltaTime 0.1 give a step of 160 per frame; after 5 frames the
        // tracker is 800, and the next frame resets it and returns to ACTIVE. The last step can
        // overshoot.
        if(scrollTracker < scrollDistance)
        {
            pause_help.localPosition += Vector3.right * scrollSpeed * Time.deltaTime;
            pause_main.localPosition += Vector3.right * scrollSpeed * Time.deltaTime;

            scrollTracker += Mathf.Abs(scrollSpeed) * Time.deltaTime;
        }
        else
        {
            scrollTracker = 0.0f;
            myState = PauseState.ACTIVE;
        }
    }

    void ResetGUI()
    {
        pause_help.localPosition = new Vector3(scrollDistance, 0.0f, 0.0f);
        pause_main.localPosition = Vector3.zero;
    }

    public void SaveAndExit()
    {
        // LoadScene finishes on the next frame, so the objects found below are those present
        // before the switch.
        SceneManager.LoadScene("office_4");

        // move the player back to the checkpoint position stored in the office manager
        var officeManager = GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>();

        GameObject playerObj = GameObject.FindWithTag("player");

        playerObj.transform.position = officeManager.playerPos;
        playerObj.transform.eulerAngles = Vector3.zero;
        playerObj.transform.Find("Camera").eulerAngles = Vector3.zero;
        playerObj.transform.Find("Camera").localPosition = new Vector3(0.0f, 0.75f, 0.0f);
        playerObj.GetComponent<FPSController>().SetNormalMovement();
        Cursor.lockState = CursorLockMode.Locked;
        paused = false;
        // Gravity is global and outlives the scene: a level's glitch (BirdS) may have turned it.
        Physics.gravity = new Vector3(0, -9.81f, 0);

        // remove equipment
        GameObject[] equip = GameObject.FindGameObjectsWithTag("equip");
        foreach (GameObject g in equip)
        {
            Destroy(g);
        }


        // remove level_manager so it can be recreated when player returns and doesnt know about previous valid state
        GameObject lvlMan = GameObject.FindWithTag("level_manager");
        // The static guards are cleared before destruction so that fresh instances in the next
        // visited level pass their Awake checks.
        LevelManagerNM.created = false;
        LevelManagerS.created = false;
        LevelManagerCK.created = false;
        SplashScreen.created = false;
        Destroy(lvlMan);

        // make sure all is saved
        GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>().SaveGame(false);
    }
}
