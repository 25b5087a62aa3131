/*
 * Runs the bug-found sequence as a per-frame state machine driven by the F key. NotifyBugFound
 * shows the first notification. Pressing F captures a screenshot into the bug report and slides
 * the report up until its y reaches 0, which freezes the player. A further F asks whichever level
 * manager is present to load the next level. From the idle DONE state, F instead shows a second
 * notification that fades out and returns to DONE. Start must find the child transforms before any
 * of this runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutroUI : MonoBehaviour
{

    /// <summary>
    /// Starts idle, so an F press before any bug is found runs the fading NOTIF_B path.
    /// </summary>
    private UIState myState = UIState.DONE;
    private Transform notif_A;
    private Transform notif_B;
    private Transform bug_report;
    private Image notif_B_im;
    private Text notif_B_txt;

    private enum UIState
    {
        NOTIF_A,
        NOTIF_B,
        ENTER,
        CHILL,
        DONE
    }

    public float moveSpeed;

    private Color tempColor;
    private Color black = new Color(0.0f, 0.0f, 0.0f, 0.9f);
    private Color red = new Color(1.0f, 0.0f, 0.0f, 0.9f);

    /// <summary>
    /// Alpha lost per second; from the 0.9 alpha restored below, a fade takes about 0.9 / 0.4 =
    /// 2.25 seconds.
    /// </summary>
    private float fadeRate = 0.4f;

    void Start()
    {
        notif_A = transform.Find("Notification_A");
        notif_B = transform.Find("Notification_B");
        bug_report = transform.Find("Bug_Report");

        notif_B_im = notif_B.GetComponent<Image>();
        notif_B_txt = notif_B.Find("Text").GetComponent<Text>();
    }

    void Update()
    {
        switch (myState)
        {
            case UIState.NOTIF_A:
                if (Input.GetKeyUp(KeyCode.F))
                {
                    // Parks notification A at the same -450 y that FadeNotifB uses for
                    // notification B.
                    notif_A.localPosition = new Vector3(0.0f, -450.0f, 0.0f);

                    bug_report.Find("Screeny").GetComponent<AudioSource>().Play();
                    // The capture runs as a separate coroutine that waits for the end of the
                    // frame, so the report slides in while the screenshot is taken.
                    StartCoroutine(ScreenCap.CaptureScreen(bug_report.Find("Screeny").GetComponent<Image>()));

                    myState = UIState.ENTER;
                }
                break;

            case UIState.NOTIF_B:
                FadeNotifB();
                break;
            case UIState.ENTER:
                Enter();
                break;
            case UIState.CHILL:
                if (Input.GetKeyUp(KeyCode.F))
                {
                    print("Level complete. Loading next level");
                    LoadNextLevel();
                }
                break;
            case UIState.DONE:
                if(Input.GetKeyUp(KeyCode.F)) // transition from this UI function to the bug one
                {
                    myState = UIState.NOTIF_B;
                    notif_B.localPosition = Vector3.zero;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Image and text lose the same alpha each frame, but only the image alpha is tested. Once it
    /// reaches zero or below, both colours are restored for the next showing, the panel is parked
    /// and the state returns to DONE.
    /// </summary>
    void FadeNotifB()
    {
        if (notif_B_im.color.a > 0.0f)
        {
            tempColor = notif_B_im.color;
            tempColor.a -= fadeRate * Time.deltaTime;
            notif_B_im.color = tempColor;

            tempColor = notif_B_txt.color;
            tempColor.a -= fadeRate * Time.deltaTime;
            notif_B_txt.color = tempColor;
        }
        else
        {
            notif_B_im.color = black;
            notif_B_txt.color = red;
            notif_B.localPosition = new Vector3(0.0f, -450.0f, 0.0f);
            myState = UIState.DONE;
        }
    }

    public void NotifyBugFound()
    {
        myState = UIState.NOTIF_A;

        transform.GetComponent<AudioSource>().Play();

        notif_A.localPosition = Vector3.zero;
    }

    void Enter()
    {
        // With a positive moveSpeed the report rises until its y reaches 0; the last frame can
        // step past 0.
        bug_report.localPosition += Vector3.up * moveSpeed * Time.deltaTime;

        if (bug_report.localPosition.y >= 0.0f)
        {
            myState = UIState.CHILL;
            // The player is frozen only on arrival, so they can still move during the slide.
            GameObject.FindWithTag("player").transform.GetComponent<Rigidbody>().isKinematic = true;
            GameObject.FindWithTag("player").transform.GetComponent<FPSController>().LockMovementAndRotation(true);
        }
    }

    void LoadNextLevel()
    {
        Transform lvlMan = GameObject.FindWithTag("level_manager").transform;

        // A missing component tests false, so the managers are tried in the order CK, then S, and
        // NM is assumed when neither is found.
        if(lvlMan.GetComponent<LevelManagerCK>())
        {
            lvlMan.GetComponent<LevelManagerCK>().TriggerNextLevel();
        }
        else if (lvlMan.GetComponent<LevelManagerS>())
        {
            lvlMan.GetComponent<LevelManagerS>().TriggerNextLevel();
        }
        else
        {
            lvlMan.GetComponent<LevelManagerNM>().TriggerNextLevel();
        }
    }
}
