using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// In-game phone: E toggles the home screen, X closes an email; email indices run from 0 to
/// highestEmail.
/// </summary>
public class SmartPhone : MonoBehaviour
{
    public Transform emailView;

    private enum PhoneStates
    {
        INACTIVE,
        HOME,
        EMAIL,
    }

    private Canvas homeCanvas;
    private FPSController player;

    private PhoneStates myState;

    public int activeEmail; // 0 to amaxEmail -1
    /// <summary>
    /// -1 means no email has been received yet.
    /// </summary>
    private int highestEmail; // to ensure no trying to display an email that doesn't exist
    public bool unreadMail;

    public Sprite[] emailSprites;

    // Use this for initialization
    void Start()
    {
        homeCanvas = transform.GetComponent<Canvas>();
        player = GameObject.FindWithTag("player").transform.GetComponent<FPSController>();
        // Loaded the same way as OfficeManager.LoadGame, as latestEmail - 1.
        highestEmail = GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>().latestEmail - 1;
    }

    // Update is called once per frame
    void Update()
    {
        switch (myState)
        {
            case PhoneStates.INACTIVE:

                if (Input.GetKeyUp(KeyCode.E))
                {
                    print("e pressed");
                    GoHome();
                    
                }

                break;

            case PhoneStates.HOME:
                if (Input.GetKeyUp(KeyCode.E))
                {
                    GoToGame();
                }
                break;

            case PhoneStates.EMAIL:
                if (Input.GetKeyUp(KeyCode.X))
                {
                    HideEmail();
                }
                if (Input.GetKeyUp(KeyCode.E))
                {
                    GoToGame();
                    HideEmail(); // back out of everything
                }
                break;
            default:
                break;
        }
    }

    public void GoHome() // go to the home screen of the phone by enabling the canvas and
                        // by locking the player movement
    {
        myState = PhoneStates.HOME;
        homeCanvas.enabled = true;
        player.LockMovementAndRotation(true);

        Cursor.lockState = CursorLockMode.None;
    }

    // go to the main game by disabling the canvas and
    // by setting the player to standard movement
    public void GoToGame()
    {
        myState = PhoneStates.INACTIVE;
        homeCanvas.enabled = false;
        player.SetNormalMovement();

        Cursor.lockState = CursorLockMode.Locked;
    }

    public void ExitToMenu()
    {
        SceneManager.LoadScene("Start_menu");

        Destroy(GameObject.FindWithTag("player"));

        // Clearing the static flag lets a new player controller be made after the menu.
        FPSController.created = false;
    }

    public void ShowEmail()
    {
        // With no email received, or an index of -1 after a reset, nothing is shown and the phone
        // stays on the home screen.
        if (highestEmail < 0 || activeEmail < 0)
        {
            // don't show any emails, leave
        }
        else
        {
            // check if we should disable email notification
            if (unreadMail)
            {
                unreadMail = false;
                GameObject.FindWithTag("email").transform.GetComponent<EmailNotif>().EnableEmailNotification(false);
            }

            // display email to UI
            emailView.gameObject.SetActive(true);

            // update player state
            myState = PhoneStates.EMAIL;

            // update displayed digital image
            UpdateEmailSprite();
        }


    }

    public void HideEmail()
    {
        // hide email from UI
        emailView.gameObject.SetActive(false);
    }

    public void NextEmail()
    {
        // Browsing wraps: past the newest goes to 0, and before 0 goes to the newest.
        if (activeEmail < highestEmail)
        {
            activeEmail += 1;
        }
        else
        {
            activeEmail = 0;
        }

        UpdateEmailSprite();
    }

    public void PreviousEmail()
    {
        if (activeEmail > 0)
        {
            activeEmail -= 1;
        }
        else
        {
            activeEmail = highestEmail;
        }

        UpdateEmailSprite();
    }

    void UpdateEmailSprite()
    {
        // emailSprites must hold at least highestEmail + 1 entries.
        emailView.GetComponent<Image>().sprite = emailSprites[activeEmail];
    }

    public void NewEmailUpdate()
    {
        print("new email update");
    }

    /// <summary>
    /// A new email becomes the one shown next.
    /// </summary>
    public void ReceiveNextMessage()
    {
        highestEmail += 1;
        activeEmail = highestEmail;

        print("highest email: " + highestEmail);
    }

    public void ResetEmails()
    {
        activeEmail = -1;
        highestEmail = -1;
    }

    public void LoadEmails(int emailIndex)
    {
        highestEmail = emailIndex;
        activeEmail = emailIndex;
    }
}
