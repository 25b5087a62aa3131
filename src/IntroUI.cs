/*
 * Slides a UI panel vertically. It starts 450 units below its rest position, rises at moveSpeed
 * per second to y 0, waits until Q is held, then sinks back to -450. myState begins at ENTER, the
 * enum's first value, so the rise starts on the first frame without any call to KickOff.
 */
using UnityEngine;

public class IntroUI : MonoBehaviour
{
    private enum UIState
    {
        ENTER,
        CHILL,
        EXIT,
        DONE
    }

    private UIState myState;

    public float moveSpeed;
    // Start is called before the first frame update
    void Start()
    {
        transform.localPosition = new Vector3(0f, -450f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        switch (myState)
        {
            case UIState.ENTER:
                Enter();
                break;

            case UIState.CHILL:
                // GetKey is true on every frame Q is held, so holding Q through the exit makes the
                // DONE case start a new entry straight away.
                if (Input.GetKey(KeyCode.Q))
                {
                    myState = UIState.EXIT;
                }
                break;

            case UIState.EXIT:
                Leave();
                break;

            case UIState.DONE:
                if (Input.GetKey(KeyCode.Q))
                {
                    myState = UIState.ENTER;
                }
                break;

            default:
                break;


        }

        
    }

    private void Enter()
    {
        transform.localPosition += Vector3.up * moveSpeed * Time.deltaTime;

        if (transform.localPosition.y >= 0f)
        {
            myState = UIState.CHILL;
        }
    }

    private void Leave()
    {
        transform.localPosition += Vector3.down * moveSpeed * Time.deltaTime;

        if(transform.localPosition.y <= -450f)
        {
            myState = UIState.DONE;
        }
    }

    public void KickOff()
    {
        myState = UIState.ENTER;
    }
}
