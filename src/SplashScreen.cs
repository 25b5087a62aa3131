/*
 * Shows a splash image for chillTime seconds and fades it out over fadeTime. It then either spawns
 * a level manager prefab or, without one, saves office progress and resets it if the new-game flag
 * object exists. Finally it destroys itself. A static flag lets only one splash exist at a time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{
    private enum GameStates
    {
        LOAD,
        FADE,
        CHILL
    }

    private GameStates myState;
    private Transform splash;

    public static bool created = false;
    public float chillTime;

    public float fadeTime;
    private float myTimer;

    public Transform levelMan;

    private Color tempColor;
    private float tempAlpha;

    void Awake()
    {
        if (!created)
        {
            created = true;
        }
        else
        {
            Destroy(this.transform.gameObject);
        }
    }

    void Start()
    {

    }

    void Update()
    {
        switch (myState)
        {
            case GameStates.LOAD:
                CountDown();
                break;
            case GameStates.FADE:
                Fade();
                break;
            case GameStates.CHILL:
                break;
            default:
                break;
        }
    }

    void CountDown()
    {
        myTimer += Time.deltaTime;

        if (myTimer > chillTime)
        {
            myState = GameStates.FADE;
            myTimer = 0.0f;
        }
    }

    void Fade()
    {
        myTimer += Time.deltaTime;
        // Alpha falls linearly: with fadeTime 2, 0.5 seconds in gives 1 - 0.25 = 0.75.
        tempAlpha = 1.0f - (myTimer / fadeTime);
        tempColor = new Color(1.0f, 1.0f, 1.0f, tempAlpha);
        transform.Find("Image").GetComponent<Image>().color = tempColor;

        if (myTimer > fadeTime)
        {
            // transition out of this class
            myState = GameStates.CHILL;
            myTimer = 0.0f;
            StartGame();
        }
    }

    void StartGame()
    {
        if (levelMan != null)
        {
            Instantiate(levelMan);
        }
        else
        {
            // The save runs before the possible reset, and ResetGame saves again afterwards.
            GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>().SaveGame(false);

            if (GameObject.Find("New_Game_Flag"))
            {
                print("i do hello");
                Destroy(GameObject.Find("New_Game_Flag"));
                GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>().ResetGame();
            }

            // Cleared so that a splash in a later office load can pass Awake.
            created = false;
        }

        Destroy(transform.gameObject);
    }
}
