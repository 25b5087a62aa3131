/*
 * Keeps one persistent level manager that places the player and each level's intro and outro UI.
 * The first instance claims the static created flag in Awake and survives scene loads. Start then
 * finds the objects tagged "office" and "player" and starts the level held in
 * office.selectedLevel. TriggerNextLevel advances both that index and curLevel, and
 * RestartCurrentLevel replays curLevel. Each StartLevel method swaps the UI, sets the player's
 * position and yaw, resets its movement and records curLevel. LEVEL_5 is skipped when advancing,
 * so from index 5 onward the level number is one above the index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManagerCK : MonoBehaviour
{
    // for singleton

    public static bool created = false;

    /// <summary>
    /// Both arrays are indexed by level number. introUI needs entries 0 to 13 and outroUI needs 0
    /// to 12, since StartLevel13 instantiates no outro.
    /// </summary>
    public Transform[] introUI;
    public Transform[] outroUI;
    public Transform[] equips;

    /// <summary>
    /// Values are numbered by level, and the enum value, not the office index, picks which
    /// StartLevel method runs.
    /// </summary>
    public enum LevelState
    {
        LEVEL_0,
        LEVEL_1,
        LEVEL_2,
        LEVEL_3,
        LEVEL_4,
        LEVEL_5,
        LEVEL_6,
        LEVEL_7,
        LEVEL_8,
        LEVEL_9,
        LEVEL_10,
        LEVEL_11,
        LEVEL_12,
        LEVEL_13,
    }

    /// <summary>
    /// Written last in each StartLevel method, and read by TriggerNextLevel and RestartCurrentLevel
    /// to pick the next level or the same one.
    /// </summary>
    public LevelState curLevel;

    public Material darkSky;
    public Material normalSky;

    public Transform playerPrefab;
    public Transform birdPrefab;

    /// <summary>
    /// Found once in Start by tag; every StartLevel call moves this same transform.
    /// </summary>
    private Transform player;

    /// <summary>
    /// Supplies selectedLevel and highestLevelCK, and is also found once in Start.
    /// </summary>
    private OfficeManager office;

    private void Awake()
    {
        // created is static, so it outlives this object and any scene load. Every later instance,
        // in any scene, removes itself here.
        if (!created)
        {
            created = true;
        }
        else
        {
            // Destroy waits until the end of the frame, so this duplicate is disabled too: its
            // Start never runs.
            Destroy(transform.gameObject);
            enabled = false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Keeps this manager alive across scene loads; together with the created flag, only this
        // first instance stays.
        DontDestroyOnLoad(transform.gameObject);


        // Locks the cursor at game start; nothing in this class unlocks it.
        Cursor.lockState = CursorLockMode.Locked;

        // Start runs after every Awake in the scene, and these lookups expect objects tagged
        // "office" and "player" to be present at that point.
        office = GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>();


        player = GameObject.FindWithTag("player").transform;

        // Called last because it needs both office and player.
        StartGame();
    }


    public void TriggerNextLevel()
    {
        // The index is raised before the switch. For example, selectedLevel 3 with highestLevelCK
        // 3 becomes 4 and 4. It rises even when curLevel is LEVEL_13 and the default branch only
        // prints.
        office.selectedLevel += 1;
        if(office.selectedLevel > office.highestLevelCK)
        {
            office.highestLevelCK = office.selectedLevel;
        }

        // The next level is chosen from curLevel, not from the index just raised.
        switch (curLevel)
        {
            case LevelState.LEVEL_0:
                StartLevel1(true);
                break;

            case LevelState.LEVEL_1:
                StartLevel2(true);
                break;

            case LevelState.LEVEL_2:
                StartLevel3(true);
                break;

            case LevelState.LEVEL_3:
                StartLevel4(true);
                break;

            // LEVEL_5 is stepped over. After LEVEL_4 the index becomes 5, which StartGame also
            // maps to LEVEL_6.
            case LevelState.LEVEL_4:
                StartLevel6(true);
                break;

            case LevelState.LEVEL_6:
                StartLevel7(true);
                break;

            case LevelState.LEVEL_7:
                StartLevel8(true);
                break;

            case LevelState.LEVEL_8:
                StartLevel9(true);
                break;

            case LevelState.LEVEL_9:
                StartLevel10(true);
                break;

            case LevelState.LEVEL_10:
                StartLevel11(true);
                break;

            case LevelState.LEVEL_11:
                StartLevel12(true);
                break;

            case LevelState.LEVEL_12:
                StartLevel13(true);
                break;

            // Reached from LEVEL_13 and LEVEL_5, which have no case here.
            default:
                print("invalid or removed level code");
                break;
        }
        
    }

    private void StartLevel0(bool inSequence)
    {            
        // When a level replaces another, the previous intro and outro found by tag are destroyed.
        // StartGame passes false at startup, so nothing is searched for.
        if (inSequence)
        {
            // Destroy is deferred to the end of the frame, so the old and new UI coexist until
            // then. FindWithTag returns only one object per tag.
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }

        Instantiate(introUI[0]);
        Instantiate(outroUI[0]);
        // Each level sets a fixed spawn position and yaw, then resets movement, and writes
        // curLevel last.
        player.position = new Vector3(1.68f, 11.5f, -45.3f);
        player.eulerAngles = new Vector3(0f,0f,0f);
        // SetNormalMovement runs on every level start, after the new position and yaw are in
        // place.
        player.GetComponent<FPSController>().SetNormalMovement();
        curLevel = LevelState.LEVEL_0;
    }

    private void StartLevel1(bool inSequence)
    {
        if(inSequence)
        {
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }


        Instantiate(introUI[1]);
        Instantiate(outroUI[1]);
        player.position = new Vector3(1.68f, 10.9f, -13.6f);
        player.eulerAngles = new Vector3(0f, 0f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();

        curLevel = LevelState.LEVEL_1;
    }

    private void StartLevel2(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }


        Instantiate(introUI[2]);
        Instantiate(outroUI[2]);
        player.position = new Vector3(18.3f, 27.7f, 30.2f);
        player.eulerAngles = new Vector3(0f, 0f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();


        curLevel = LevelState.LEVEL_2;
    }

    private void StartLevel3(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }


        Instantiate(introUI[3]);
        Instantiate(outroUI[3]);
        player.position = new Vector3(75.7f, 20.6f, 86.8f);
        // Yaw -90 turns the player's forward from +z to -x.
        player.eulerAngles = new Vector3(0f, -90f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();


        curLevel = LevelState.LEVEL_3;
    }

    private void StartLevel4(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }


        Instantiate(introUI[4]);
        Instantiate(outroUI[4]);
        player.position = new Vector3(32f, 20.8f, 119.8f);
        player.eulerAngles = new Vector3(0f, -90f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();


        curLevel = LevelState.LEVEL_4;
    }

    private void StartLevel5(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }


        Instantiate(introUI[5]);
        Instantiate(outroUI[5]);
        player.position = new Vector3(-47.2f, 7f, 100.5f);
        player.eulerAngles = new Vector3(0f, -124f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();


        curLevel = LevelState.LEVEL_5;
    }

    private void StartLevel6(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }


        Instantiate(introUI[6]);
        Instantiate(outroUI[6]);
        player.position = new Vector3(-111f, 6.9f, 74.9f);
        player.eulerAngles = new Vector3(0f, 180f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();


        curLevel = LevelState.LEVEL_6;
    }

    private void StartLevel7(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }

        Instantiate(introUI[7]);
        Instantiate(outroUI[7]);
        player.position = new Vector3(-143f, 10.75f, 179f);
        player.eulerAngles = new Vector3(0f, 125f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();


        curLevel = LevelState.LEVEL_7;
    }

    private void StartLevel8(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }

        // Only this level sets the skybox in this class, so levels started afterwards keep it.
        RenderSettings.skybox = normalSky;
        Instantiate(introUI[8]);
        Instantiate(outroUI[8]);
        player.position = new Vector3(-198f, 16.1f, 20f);
        player.eulerAngles = new Vector3(0f, 153f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();


        curLevel = LevelState.LEVEL_8;
    }

    private void StartLevel9(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }

        Instantiate(introUI[9]);
        Instantiate(outroUI[9]);
        player.position = new Vector3(-169f, 16f, -49f);
        player.eulerAngles = new Vector3(0f, 0f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();


        curLevel = LevelState.LEVEL_9;
    }

    private void StartLevel10(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }

        Instantiate(introUI[10]);
        Instantiate(outroUI[10]);
        player.position = new Vector3(-128f, 16f, -52f);
        player.eulerAngles = new Vector3(0f, 112f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();


        curLevel = LevelState.LEVEL_10;
    }

    private void StartLevel11(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }

        Instantiate(introUI[11]);
        Instantiate(outroUI[11]);
        player.position = new Vector3(-61.5f, 10.2f, -94f);
        player.eulerAngles = new Vector3(0f, 101f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();


        curLevel = LevelState.LEVEL_11;
    }

    private void StartLevel12(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }

        Instantiate(introUI[12]);
        Instantiate(outroUI[12]);
        player.position = new Vector3(2f, 10.2f, -95.5f);
        player.eulerAngles = new Vector3(0f, 163f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();


        curLevel = LevelState.LEVEL_12;
    }

    private void StartLevel13(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro"));
            Destroy(GameObject.FindWithTag("outro"));
        }

        Instantiate(introUI[13]);
        player.position = new Vector3(67.8f, 25.9f, -108.7f);
        player.eulerAngles = new Vector3(0f, 7.8f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();


        curLevel = LevelState.LEVEL_13;
    }



    /// <summary>
    /// Replays curLevel with inSequence true, which swaps its UI and resets the player's pose.
    /// office.selectedLevel is left unchanged.
    /// </summary>
    public void RestartCurrentLevel()
    {
        print("restarting level: " + curLevel);
        // Unlike TriggerNextLevel, this switch has a case for every LEVEL value, LEVEL_5 included.
        switch (curLevel)
        {
            case LevelState.LEVEL_0:
                StartLevel0(true);
                break;

            case LevelState.LEVEL_1:
                StartLevel1(true);
                break;

            case LevelState.LEVEL_2:
                StartLevel2(true);
                break;

            case LevelState.LEVEL_3:
                StartLevel3(true);
                break;

            case LevelState.LEVEL_4:
                StartLevel4(true);
                break;

            case LevelState.LEVEL_5:
                StartLevel5(true);
                break;

            case LevelState.LEVEL_6:
                StartLevel6(true);
                break;

            case LevelState.LEVEL_7:
                StartLevel7(true);
                break;

            case LevelState.LEVEL_8:
                StartLevel8(true);
                break;

            case LevelState.LEVEL_9:
                StartLevel9(true);
                break;

            case LevelState.LEVEL_10:
                StartLevel10(true);
                break;

            case LevelState.LEVEL_11:
                StartLevel11(true);
                break;

            case LevelState.LEVEL_12:
                StartLevel12(true);
                break;

            case LevelState.LEVEL_13:
                StartLevel13(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Maps office.selectedLevel to a level. Indexes 0 to 4 start LEVEL_0 to LEVEL_4, and 5 to 12
    /// start one level higher; for example, 7 starts LEVEL_8. Any other value only prints and
    /// starts no level.
    /// </summary>
    private void StartGame()
    {
        switch (office.selectedLevel)
        {
            case 0:
                StartLevel0(false);
                break;

            case 1:
                StartLevel1(false);
                break;

            case 2:
                StartLevel2(false);
                break;

            case 3:
                StartLevel3(false);
                break;

            case 4:
                StartLevel4(false);
                break;

            // This jump over LEVEL_5 matches TriggerNextLevel, so the index stays in step with
            // curLevel.
            case 5:
                StartLevel6(false);
                break;

            case 6:
                StartLevel7(false);
                break;

            case 7:
                StartLevel8(false);
                break;

            case 8:
                StartLevel9(false);
                break;

            case 9:
                StartLevel10(false);
                break;

            case 10:
                StartLevel11(false);
                break;

            case 11:
                StartLevel12(false);
                break;

            case 12:
                StartLevel13(false);
                break;
            default:
                print("unknwon level code from office manager");
                break;
        }
    }

}
