/*
 * Restarts the current level five seconds after anything collides with this object. A collision in
 * CHILL switches to COUNT_DOWN and shows the warning canvas, and each frame the first child's text
 * shows the whole seconds left. At zero the canvas is hidden, the state returns to CHILL and the
 * level manager's LevelManagerCK restarts the level. Collisions during a countdown are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeadZone : MonoBehaviour
{
    enum DeathStates
    {
        CHILL, COUNT_DOWN, RESET
    }

    DeathStates curState;

    float time;
    public Transform warningCanvas;

    int intTime;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		switch (curState)
        {
            case DeathStates.CHILL:
                break;
            case DeathStates.COUNT_DOWN:
                CountDown();
                break;
            default:
                break;
        }
	}

    void OnCollisionEnter(Collision other)
    {
        if (curState == DeathStates.CHILL)
        {
            StartCountDown();
        }
    }

    void StartCountDown()
    {
        curState = DeathStates.COUNT_DOWN;
        warningCanvas.GetComponent<Canvas>().enabled = true;
        time = 5f;
    }

    void CountDown()
    {
        time -= Time.deltaTime;
        // Flooring makes the display read 4 through the first second and 0 during the last one.
        intTime = Mathf.FloorToInt(time);
        warningCanvas.GetChild(0).transform.GetComponent<Text>().text = "Player Out of Bounds\nRestarting Level in: " + intTime;
        if (time <= 0)
        {
            Restart();
        }
    }

    void Restart()
    {
        curState = DeathStates.CHILL;
        warningCanvas.GetComponent<Canvas>().enabled = false;
        GameObject.FindWithTag("level_manager").transform.GetComponent<LevelManagerCK>().RestartCurrentLevel();
    }
}
