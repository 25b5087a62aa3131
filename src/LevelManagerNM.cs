/*
 * Drives a level sequence for a first-person player. It keeps a single instance alive across scene
 * loads, reads the chosen level index from the office object, and starts the matching level. Each
 * level starter may load a scene, remove the previous level's tagged intro, outro and equipment
 * objects, and spawn new ones from arrays indexed by level number. It then places and turns the
 * player and camera, and switches level-specific components, lighting and fog. TriggerNextLevel
 * advances the office index and curLevel along the order StartGame uses, which skips levels 5, 6,
 * 14 and 15.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

public class LevelManagerNM : MonoBehaviour {

    /// <summary>
    /// Prefabs indexed by LevelState number, not by the office's level index: level 7 reads slot 7
    /// although it is office index 5. The highest slot read is 17, so each array needs at least 18
    /// entries, and some slots are never read.
    /// </summary>
    public Transform[] introUI;
    public Transform[] outroUI;
    /// <summary>
    /// Held-item prefabs. Most are parented to the camera so they follow the view; those for levels
    /// 11, 16 and 17 are parented to the player body instead.
    /// </summary>
    public Transform[] equips;

    /// <summary>
    /// TriggerNextLevel switches on this to pick the next starter, and every starter sets it.
    /// </summary>
    public LevelState curLevel;

    public Material skyLight;
    public Material skyDark;

    /// <summary>
    /// Static, so it outlives scene loads and lets Awake tell the first instance from later copies.
    /// </summary>
    public static bool created = false;

    public Transform creditTrigger;
    public Transform creditsMusic;

    /// <summary>
    /// The slidey material and a smaller collider are applied only by StartLevel9; StartLevel10
    /// restores noSlidey and the larger size.
    /// </summary>
    public PhysicMaterial slideyMat;
    public PhysicMaterial noSlidey;


    // properties
    OfficeManager office;
    /// <summary>
    /// Cached once in Start and reused after later scene loads. cam is the player's direct child
    /// named Camera, so local camera angles are relative to the player body.
    /// </summary>
    Transform player;
    Transform cam;

    /// <summary>
    /// Set by StartLevel10 and StartLevel1. Update runs the matching helper on a later frame and
    /// clears the flag, so each helper runs once per request.
    /// </summary>
    bool level10Help = false;
    bool level1Help = false;


    public enum LevelState
    {
        /// <summary>
        /// Member numbers match the prefab array slots. Members 5, 6, 14 and 15 are never assigned
        /// by this class.
        /// </summary>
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
        LEVEL_14,
        LEVEL_15,
        LEVEL_16,
        LEVEL_17
    }

    // singleton
    void Awake()
    {
        // The first instance keeps itself. Any later copy, for example one placed in a reloaded
        // scene, destroys itself so the player is never driven twice. Destroy waits until the end
        // of the frame, so the copy is disabled too: its Start never runs.
        if (!created)
        {
            created = true;
        }
        else
        {
            Destroy(gameObject);
            enabled = false;
        }
    }

    // Use this for initialization
    void Start () {

        // Keeps this manager and its cached references alive when later levels load other scenes.
        DontDestroyOnLoad(gameObject);

        Cursor.lockState = CursorLockMode.Locked;

        //logic
        office = GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>();
        player = GameObject.FindWithTag("player").transform;
        cam = player.Find("Camera");

        // Runs last because every starter uses player and cam.
        StartGame();
	}


    void Update()
    {
        // Helpers run here rather than inside the starters because a scene requested with
        // LoadScene only replaces the current one on a later frame. Objects spawned earlier, or
        // tagged objects searched earlier, would belong to the scene being unloaded.
        if (level10Help) StartLevel10Helper();
        if (level1Help) StartLevel1Helper();
    }


    // triggers next level
    public void TriggerNextLevel()
    {
        // The office index and curLevel advance together. Example: at LEVEL_4 with index 4, the
        // index becomes 5 and LEVEL_7 starts, the same level StartGame starts for index 5.
        office.selectedLevel++;
        // highestLevelNM only ever rises and records the furthest index reached.
        if (office.selectedLevel > office.highestLevelNM) office.highestLevelNM = office.selectedLevel;


        switch (curLevel)
        {
           
            // Passing true makes each starter clean up the previous level's objects or load its
            // scene. The LEVEL_7 to LEVEL_8 and LEVEL_8 to LEVEL_9 steps load a new scene on every
            // call.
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

            case LevelState.LEVEL_4:
                StartLevel7(true);
                break;

            case LevelState.LEVEL_7:
                StartLevel8();
                break;

            case LevelState.LEVEL_8:
                StartLevel9();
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

            case LevelState.LEVEL_13:
                StartLevel16(true);
                break;

            case LevelState.LEVEL_16:
                StartLevel17(true);
                break;

            // Nothing starts after the final level, but the office index above has still been
            // raised by one.
            case LevelState.LEVEL_17:
                print("all levels completed");
                break;

            default:

                break;
        }
    }

   

    // init scene 0
    void StartLevel0()
    {
        SceneManager.LoadScene("tutorial");
        player.position = new Vector3(0.0f, 2.0f, 0f);
        player.GetComponent<FPSController>().SetNormalMovement();

        curLevel = LevelState.LEVEL_0;
    }

    void StartLevel1(bool inSequence)
    {
        // Only a sequenced start loads Plantation; a direct start loads no scene. The flag set
        // below defers the UI and equipment spawning to Update in both cases.
        if (inSequence) SceneManager.LoadScene("Plantation");
        player.position = new Vector3(-50f, 11f, -36f);
        player.eulerAngles = new Vector3(0,0,0);
        player.GetComponent<FPSController>().SetNormalMovement();

        // World rotation, equal to a local yaw of 45 because the camera is the player's child and
        // the player's rotation was just zeroed.
        cam.eulerAngles = new Vector3 (0, 45f, 0);
        curLevel = LevelState.LEVEL_1;
        level1Help = true;
    }

    void StartLevel1Helper()
    {
        Instantiate(introUI[1]);
        Instantiate(outroUI[1]);
        // Spawned under the camera, so localPosition and localEulerAngles are offsets in view
        // space.
        Transform equip = Instantiate(equips[1], cam).transform;
        equip.localEulerAngles = new Vector3(-90, -90, 0);
        equip.localPosition = new Vector3(0.5f, 0.0f, 0.84f);
        level1Help = false;
    }

    // init scene 2
    void StartLevel2(bool inSequence)
    {
        if (inSequence)
        {
            // Removes the previous level's objects by tag, so a sequenced start expects one object
            // with each of these tags to exist.
            Destroy(GameObject.FindWithTag("equip").gameObject);
            Destroy(GameObject.FindWithTag("intro").gameObject);
            Destroy(GameObject.FindWithTag("outro").gameObject);
        }
        Instantiate(introUI[2]);
        Instantiate(outroUI[2]);

        player.position = new Vector3(62f, 11f, -23f);
        player.eulerAngles = new Vector3(0, 0f, 0);
        player.GetComponent<FPSController>().SetNormalMovement();

        cam.localEulerAngles = new Vector3 (0, 155f, 0);

        Transform equip = Instantiate(equips[2], player.Find("Camera")).transform;
        equip.localEulerAngles = Vector3.zero;
        equip.localPosition = new Vector3 (0.5f, -0.3f, 0.84f);

        // The basket and every apple get the new hand, so this wiring must come after the
        // equipment is spawned.
        GameObject.FindWithTag("basket").transform.GetComponent<Basket>().hand = equip.GetComponent<Hand>();

        GameObject[] apples = GameObject.FindGameObjectsWithTag("apple");
        foreach (GameObject a in apples) {
            a.transform.GetComponent<Apple> ().hand = equip.GetComponent<Hand>();
        }
        curLevel = LevelState.LEVEL_2;
    }

    // init scene 3
    void StartLevel3(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("equip").gameObject);
            Destroy(GameObject.FindWithTag("intro").gameObject);
            Destroy(GameObject.FindWithTag("outro").gameObject);
        }
        GameObject[] apples = GameObject.FindGameObjectsWithTag("apple");
        foreach (GameObject a in apples) {
            // Apples stay in the scene, but their Apple script stops running from this level on.
            a.transform.GetComponent<Apple>().enabled = false;
        }
        Instantiate(introUI[3]);
        Instantiate(outroUI[3]);

        player.position = new Vector3(51.6f, 11f, -59f);
        player.eulerAngles = new Vector3(0, 0, 0);
        player.GetComponent<FPSController>().SetNormalMovement();

        // Gives (0, -81, 0) in world space. With the player zeroed just above, this equals a local
        // yaw of -81.
        cam.eulerAngles = Vector3.up * -81;

        Transform equip = Instantiate(equips[3], player.Find("Camera")).transform;
        equip.localEulerAngles = new Vector3(-72, -120, -15);
        equip.localPosition = new Vector3(0.6f, -1.0f, 0.93f);

        // Starts the particle system on the money tree's first child.
        GameObject.FindWithTag("money_tree").transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        curLevel = LevelState.LEVEL_3;

        GameObject[] nuggets = GameObject.FindGameObjectsWithTag("nugget");
        foreach (GameObject n in nuggets) {
            // Each nugget gets the Metal_Status text found under the equipment's first child, so
            // the level 3 equipment prefab must contain that path.
            n.transform.GetComponent<GoldNugget>().metalStatus = equip.GetChild(0).Find("Metal_Status").GetComponent<Text>();
        }
    }

    // init level 4
    void StartLevel4(bool inSequence)
    {
        // remove all gold nuggets
        GameObject[] nuggets = GameObject.FindGameObjectsWithTag("nugget");
        // Nuggets are removed on both sequenced and direct starts, before any tag cleanup.
        foreach (GameObject n in nuggets) {
            Destroy(n);
        }

        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("equip").gameObject);
            Destroy(GameObject.FindWithTag("intro").gameObject);
            Destroy(GameObject.FindWithTag("outro").gameObject);
        }
        Instantiate(introUI[4]);
        Instantiate(outroUI[4]);

        player.position = new Vector3(-0.6f, 11f, -78f);
        player.eulerAngles = new Vector3(0, 0, 0);
        player.GetComponent<FPSController>().SetNormalMovement();

        cam.localEulerAngles = new Vector3(0, 0, 0);

        Transform equip = Instantiate(equips[4], player.Find("Camera")).transform;
        equip.localPosition = new Vector3(0.54f, -1.48f, 0.3f);
        equip.localEulerAngles = Vector3.zero;


        curLevel = LevelState.LEVEL_4;

    }

    void StartLevel7(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("equip").gameObject);
            Destroy(GameObject.FindWithTag("intro").gameObject);
            Destroy(GameObject.FindWithTag("outro").gameObject);
        }
        Instantiate(introUI[7]);
        Instantiate(outroUI[7]);

        player.position = new Vector3(-81.6f, 10.9f, -27.4f);
        player.eulerAngles = new Vector3(0, 0, 0);

        cam.localEulerAngles = new Vector3(0, -46.7f, 0);
        player.GetComponent<FPSController>().SetNormalMovement();

        // Locks the cursor again here, as Start does.
        Cursor.lockState = CursorLockMode.Locked;
        curLevel = LevelState.LEVEL_7;
    }

    void StartLevel8()
    {
        // Unlike the other starters, levels 8 and 9 load their scene on every call, take no
        // inSequence flag and do no tag-based cleanup.
        SceneManager.LoadScene("Cavern");

        player.position = new Vector3(0,1.5f, -23.75f);
        player.eulerAngles = Vector3.zero;
        player.GetComponent<FPSController>().SetNormalMovement();

        cam.localEulerAngles = Vector3.zero;

        curLevel = LevelState.LEVEL_8;
    }



    void StartLevel9()
    {
        SceneManager.LoadScene("Rock_slide");

        player.position = new Vector3(0, 1.0f, 0);
        player.eulerAngles = new Vector3(0, 0, 0);
        // Slidey movement, the slidey physics material and a thinner, half-height capsule (radius
        // 0.25, height 1) are applied together.
        player.GetComponent<FPSController>().SetSlideyMovement();

        cam.localEulerAngles = new Vector3(0, 180f, 0);

        CapsuleCollider playerCol = player.GetComponent<CapsuleCollider>();
        playerCol.material = slideyMat;
        playerCol.radius = 0.25f;
        playerCol.height = 1.0f;

        curLevel = LevelState.LEVEL_9;
    }

    void StartLevel10(bool inSequence)
    {
        if (inSequence)
        {
            SceneManager.LoadScene("Plantation");
        }

        player.position = new Vector3(4.06f, 10.95f, -87.01f);
        player.eulerAngles = new Vector3(0, 0, 0);
        player.GetComponent<FPSController>().SetNormalMovement();

        cam.localEulerAngles = new Vector3(0, 23f, 0);

        // Undoes StartLevel9's collider changes. None of the later starters touch the collider, so
        // on a sequenced run they keep these values.
        CapsuleCollider playerCol = player.GetComponent<CapsuleCollider>();
        playerCol.material = noSlidey;
        playerCol.radius = 0.40f;
        playerCol.height = 2.0f;

        curLevel = LevelState.LEVEL_10;
        level10Help = true;
    }

    void  StartLevel10Helper()
    {
        Instantiate(introUI[10]);
        Instantiate(outroUI[10]);
        GameObject[] boxes = GameObject.FindGameObjectsWithTag("box");
        foreach (GameObject b in boxes)
        {
            // Boxes in the freshly loaded scene are enabled for this level, and StartLevel11
            // disables them again.
            b.transform.GetComponent<Box>().enabled = true;
        }
        level10Help = false;
    }

    void StartLevel11(bool inSequence)
    {
        if (inSequence)
        {
            // Level 10 spawns no equipment, so only the intro and outro are removed here.
            GameObject[] boxes = GameObject.FindGameObjectsWithTag("box");
            foreach (GameObject b in boxes)
            {
                b.transform.GetComponent<Box>().enabled = false;
            }
            Destroy(GameObject.FindWithTag("intro").gameObject);
            Destroy(GameObject.FindWithTag("outro").gameObject);
        }
        // Lowers the fog density for level 11 and every later level in the Plantation scene. Those
        // later levels lower it themselves when started directly.
        RenderSettings.fogDensity = 0.01f;
        Instantiate(introUI[11]);
        Instantiate(outroUI[11]);

        player.position = new Vector3(94f, 10.9f, -84.2f);
        player.eulerAngles = new Vector3(0, 45f, 0);
        player.GetComponent<FPSController>().SetNormalMovement();

        // Spawned under the player, not the camera, so it turns with the body but not with the
        // camera's local rotation.
        Instantiate(equips[11], player);


        GameObject[] dusts = GameObject.FindGameObjectsWithTag("corn_dust");
        foreach (GameObject dust in dusts)
        {
            // Dust components run only during this level; StartLevel12 disables them on a
            // sequenced start.
            dust.transform.GetComponent<Dust>().enabled = true;
        }

        curLevel = LevelState.LEVEL_11;
    }

    void StartLevel12(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro").gameObject);
            Destroy(GameObject.FindWithTag("outro").gameObject);
            Destroy(GameObject.FindWithTag("equip").gameObject);
            GameObject[] dusts = GameObject.FindGameObjectsWithTag("corn_dust");
            foreach (GameObject dust in dusts)
            {
                dust.transform.GetComponent<Dust>().enabled = false;
            }
        }
        if (!inSequence) RenderSettings.fogDensity = 0.01f;
        GameObject[] torches = GameObject.FindGameObjectsWithTag("torch");
        foreach (GameObject t in torches)
        {
            t.transform.GetComponent<Torch>().enabled = true;
        }
        Instantiate(introUI[12]);
        Instantiate(outroUI[12]);

        player.position = new Vector3(-5.72f, 10.95f, -86.9f);
        player.eulerAngles = new Vector3(0, 0, 0);
        player.GetComponent<FPSController>().SetNormalMovement();

        cam.localEulerAngles = new Vector3(0, 86f, 0);

        // Night setup: dark skybox, near-black fog, and the Sun's light and flare turned off.
        // StartLevel13 restores these only on a sequenced start.
        RenderSettings.skybox = skyDark;
        RenderSettings.fogColor = new Color(0.02f, 0.02f, 0.02f);
        GameObject.FindWithTag("Sun").GetComponent<Light>().enabled = false;
        GameObject.FindWithTag("Sun").GetComponent<LensFlare>().enabled = false;

        curLevel = LevelState.LEVEL_12;

    }

    void StartLevel13(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro").gameObject);
            Destroy(GameObject.FindWithTag("outro").gameObject);
            // Reverses StartLevel12's sky, fog colour, Sun and torches.
            RenderSettings.skybox = skyLight;
            RenderSettings.fogColor = new Color(0.62f, 0.53f, 0.43f);
            GameObject.FindWithTag("Sun").GetComponent<Light>().enabled = true;
            GameObject.FindWithTag("Sun").GetComponent<LensFlare>().enabled = true;

            GameObject[] torches = GameObject.FindGameObjectsWithTag("torch");
            foreach (GameObject t in torches)
            {
                t.transform.GetComponent<Torch>().enabled = false;
            }
        }
        if (!inSequence) RenderSettings.fogDensity = 0.01f;
        Instantiate(introUI[13]);
        Instantiate(outroUI[13]);

        player.position = new Vector3(49.9f, 10.95f, -25.85f);
        player.eulerAngles = new Vector3(0, 0, 0);
        player.GetComponent<FPSController>().SetNormalMovement();

        cam.localEulerAngles = new Vector3(0, -39f, 0);

        Transform equip = Instantiate(equips[13], player.Find("Camera")).transform;
        equip.localEulerAngles = new Vector3(0, -90, 0);
        equip.localPosition = new Vector3(0.6f, -1.3f, 0.57f);

        GameObject[] stumps = GameObject.FindGameObjectsWithTag("stump");

        foreach(GameObject s in stumps)
        {
            // The Stump component sits on each stump's first child, not on the tagged object
            // itself.
            s.transform.GetChild(0).GetComponent<Stump>().enabled = true;
        }

        curLevel = LevelState.LEVEL_13;
    }

    void StartLevel16(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro").gameObject);
            Destroy(GameObject.FindWithTag("outro").gameObject);
            Destroy(GameObject.FindWithTag("equip").gameObject);
        }
        if (!inSequence) RenderSettings.fogDensity = 0.01f;
        Instantiate(introUI[16]);
        Instantiate(outroUI[16]);

        player.position = new Vector3(20.2f, 10.95f, -75.68f);
        player.eulerAngles = new Vector3(0, 0, 0);
        player.GetComponent<FPSController>().SetNormalMovement();

        cam.localEulerAngles = new Vector3(0, 195, 0);

        Transform equip = Instantiate(equips[16], player).transform;
        // World rotation, which equals local here because the player's rotation was zeroed just
        // above.
        equip.eulerAngles = new Vector3(-90, 0, 0);
        equip.localPosition = new Vector3(-1.76f, -0.41f, -1.1f);

        curLevel = LevelState.LEVEL_16;
    }

    void StartLevel17(bool inSequence)
    {
        if (inSequence)
        {
            Destroy(GameObject.FindWithTag("intro").gameObject);
            Destroy(GameObject.FindWithTag("outro").gameObject);
            Destroy(GameObject.FindWithTag("equip").gameObject);
        }
        if (!inSequence) RenderSettings.fogDensity = 0.01f;
        // The final level spawns an intro but no outro.
        Instantiate(introUI[17]);

        player.position = new Vector3(1.29f, 2.4f, -188.0f);
        player.eulerAngles = new Vector3(0, 0, 0);
        
        // Vector3.down * 90 is (0, -90, 0).
        cam.localEulerAngles = Vector3.down * 90;

        Transform equip = Instantiate(equips[17], player).transform;
        equip.eulerAngles = new Vector3(-90, 0, 90);
        equip.localPosition = new Vector3(0, -0.5f, 0);

        // Takes the place of the SetNormalMovement call that the other starters make.
        player.GetComponent<FPSController>().LockHeight(true, -1f, 0);

        curLevel = LevelState.LEVEL_17;
    }
    // starts game init scene depending on the selectedlevel
    void StartGame()
    {
        print("office sl: " + office.selectedLevel);
        // Maps the office index to a level in the order TriggerNextLevel follows: 0–4 to levels
        // 0–4, 5–7 to 7–9, 8–11 to 10–13, and 12 and 13 to 16 and 17. Every call here passes
        // false, so no earlier level's objects are removed.
        switch (office.selectedLevel)
        {
            case 0:
                StartLevel0();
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

            case 5:
                StartLevel7(false);
                break;

            case 6:
                StartLevel8();
                break;

            case 7:
                StartLevel9();
                break;

            case 8:
                StartLevel10(false);
                break;

            case 9:
                StartLevel11(false);
                break;

            case 10:
                StartLevel12(false);
                break;

            case 11:
                StartLevel13(false);
                break;

            case 12:
                StartLevel16(false);
                break;

            case 13:
                StartLevel17(false);
                break;
           
            default:
                // Any other index, including 14 after the final level, starts nothing.
                print("unknwon level code from office manager");
                break;

        }
    }

}
