using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;
using System.Collections.Generic; //to implement lists (FSMs)

/// <summary>
/// Persistent singleton that sets up each level in turn. The first instance survives scene loads,
/// and any copy found in a later scene destroys itself in Awake.
/// </summary>
public class LevelManagerS : MonoBehaviour {
	/* manage the states, steps, and rules for all S levels */
	public enum LevelState {
		/// <summary>
		/// The order of these values is the level order. TriggerNextLevel maps each state to the
		/// next one, and StartGame maps office.selectedLevel 0 to 13 onto the same order.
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
	};

	/// <summary>
	/// introUI, outroUI and equips are indexed by level number, so a level that uses slot N needs
	/// at least N+1 entries in the array.
	/// </summary>
	public Transform[] introUI,outroUI,equips;
	public LevelState curLevel;
	public Material darkSky,normalSky;
	public Transform playerPrefab, birdPrefab;

	private OfficeManager office;

	// needed these for setting up levels
	private Transform player;

	/// <summary>
	/// Static, so it outlives scene loads. It is never reset, which means only one manager ever
	/// runs per play session.
	/// </summary>
	public static bool created = false;

	private bool level4Help=false,level9Help=false;

	void Awake()
	{
		if(!created){
			created = true;}
		else{
			// Destroy only takes effect at the end of the frame, so this copy is disabled too:
			// its Start never runs.
			Destroy(transform.gameObject);   //destroy other copies of the GameManager that show up in new levels
			enabled = false;
		}
	}

	void Start () {
		/* grab player's stuff */
		DontDestroyOnLoad(transform.gameObject);

		Cursor.lockState = CursorLockMode.Locked;

		/* get player stuff */
		office = GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>();
		player = GameObject.FindWithTag("player").transform;

		StartGame(); //start either new game or from save
	}

	void Update () {
		// These flags hold back the rest of a level's setup until a frame after LoadScene, because
		// objects in the newly loaded scene only exist once the load has finished.
		if(level4Help){
			StartLevel4Helper();
		}

		if(level9Help){
			StartLevel9Helper();
		}
	}

	/// <summary>
	/// The order here matters: selectedLevel is incremented and saved as the highest level before
	/// the next level starts. For example, finishing level 3 stores 4 and then starts level 4.
	/// LEVEL_13 has no case, so finishing it changes only the counters.
	/// </summary>
	public void TriggerNextLevel(){
		/* for level cases, use the state machine and trigger necessary events */
		/* called from TriggerNextLevel in OutroUI script */

		office.selectedLevel++; //notify office to save level
		/* save highest level complete */
		if(office.selectedLevel>office.highestLevelS){
			office.highestLevelS = office.selectedLevel;
		}

		switch(curLevel){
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
				StartLevel5(true);
				break;

			case LevelState.LEVEL_5:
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
		}
	}

	private void StartLevel0(){
		/* Basic movement */

		//set player position and lock their movement
		Instantiate(introUI[0]);
		Instantiate(outroUI[0]);
		player.position = new Vector3(219f,4.5f,-234.31f);
		player.eulerAngles = new Vector3(0,0,0);  //rotate player
		player.GetComponent<FPSController>().LockHeight(true,0,.5f);

		//equip mouse and place on controls panel
		Transform equip = Instantiate(equips[0],player).transform;
		equip.localEulerAngles = new Vector3(-90,0,0);
		equip.localPosition = new Vector3(0,-1,0.5f);

		curLevel = LevelState.LEVEL_0;
	}


	private void StartLevel1(bool inSequence){
		/* Hello World */
		if(inSequence){
			// These assume the previous level left an equip, an intro and an outro alive.
			// FindWithTag returns null when nothing has the tag, and reading .gameObject on null
			// throws.
			Destroy(GameObject.FindWithTag("equip").gameObject);
			Destroy(GameObject.FindWithTag("intro").gameObject);
			Destroy(GameObject.FindWithTag("outro").gameObject);
		}
		Instantiate(introUI[1]);
		Instantiate(outroUI[1]);
		player.position = new Vector3(179f,8.5f,-224.9f);
		player.eulerAngles = new Vector3(0,-32.7f,0);  //rotate player
		player.GetComponent<Rigidbody>().isKinematic = true;
		player.GetComponent<FPSController>().LockHeight(true,-.27f,.42f);

		//equip mouse and place on controls panel
		Transform equip = Instantiate(equips[0],player).transform;
		equip.localEulerAngles = new Vector3(-90,0,0);
		equip.localPosition = new Vector3(0,-1,0.5f);

		curLevel = LevelState.LEVEL_1;
	}

	private void StartLevel2(bool inSequence){
		/* Adventures in Night Boating */
		if(inSequence){
			Destroy(GameObject.FindWithTag("equip").gameObject);
			Destroy(GameObject.FindWithTag("intro").gameObject);
			Destroy(GameObject.FindWithTag("outro").gameObject);
		}
		Instantiate(introUI[2]);
		Instantiate(outroUI[2]);
		player.position = new Vector3(228.4f,4.5f,-130.2f);
		player.eulerAngles = new Vector3(0,-106.5f,0);  //rotate player
		player.GetComponent<Rigidbody>().isKinematic = false;
		player.GetComponent<FPSController>().LockHeight(true,-.5f,0);

		//equip mouse and place on controls panel
		Transform equip = Instantiate(equips[0],player).transform;
		equip.localEulerAngles = new Vector3(-90,0,0);
		equip.localPosition = new Vector3(0,-1,0.5f);

		//equip the flashlight
		Transform equip2 = Instantiate(equips[2],player.Find("Camera")).transform;
		equip2.eulerAngles = new Vector3(-90,0,0);
		equip2.localPosition = new Vector3(0.5f,0,0.6f);

		//change lighting
		RenderSettings.skybox = darkSky;
		GameObject.Find("Night_light").transform.GetComponent<Light>().enabled = true;
		GameObject.Find("Day_light").transform.GetComponent<Light>().enabled = false;

		curLevel = LevelState.LEVEL_2;
	}

	private void StartLevel3(bool inSequence){
		/* Safari 9000 */
		if(inSequence){
			// This assumes the flashlight is the first child of the player's Camera, as set up in
			// StartLevel2.
			Destroy(GameObject.FindWithTag("player").transform.Find("Camera").GetChild(0).gameObject);  //flashlight
			Destroy(GameObject.FindWithTag("equip").gameObject);  //mouse
		}
		// LoadScene finishes the load on a later frame, so the lines after it still run against
		// the old scene. The player survives the load only if it is kept with DontDestroyOnLoad.
		SceneManager.LoadScene("Mystery_lake");
		print("heyo");
		

		//equip mouse and place on controls panel
		Transform equip = Instantiate(equips[0],player).transform;
		equip.localEulerAngles = new Vector3(-90,0,0);
		equip.localPosition = new Vector3(0,-1,0.5f);
		curLevel = LevelState.LEVEL_3;
	}

	private void StartLevel4(bool inSequence){
		/* Broken camera */
		if(inSequence){
			// The scene loads before the mouse is destroyed. Both happen by the end of the frame,
			// and the intro/outro for this level are created later in StartLevel4Helper.
			SceneManager.LoadScene("Snow_field");//load source scene
			Destroy(GameObject.FindWithTag("equip").gameObject);  //mouse
		}

		player.position = new Vector3(130.5f,4.5f,-145f);
		player.eulerAngles = new Vector3(0,-90,0);  //rotate player
		player.GetComponent<FPSController>().LockHeight(true,-.45f,-0.2f);
		player.GetComponent<Rigidbody>().useGravity = true;

		//equip mouse and place on controls panel
		Transform equip = Instantiate(equips[0],player).transform;
		equip.localEulerAngles = new Vector3(-90,0,0);
		equip.localPosition = new Vector3(0,-1,0.5f);

		curLevel = LevelState.LEVEL_4;
		level4Help = true;
	}

	/// <summary>
	/// This runs from Update while level4Help is set, which is after Snow_field has loaded. It
	/// clears the flag so it runs only once.
	/// </summary>
	public void StartLevel4Helper(){ //finish level start in update, division might not be done until Update() call
		Instantiate(introUI[4]);
		Instantiate(outroUI[4]);

		// Poses the mouse that StartLevel4 put under the player rather than making a second one.
		// Its rotation is set in world space, its position under the player.
		Transform equip = GameObject.FindWithTag("equip").transform;
		equip.eulerAngles = new Vector3(0,-90,0);
		equip.localPosition = new Vector3(0,-1,0.5f);

		level4Help=false;
	}
	

	private void StartLevel5(bool inSequence){
		/* level5 */
		if(inSequence){
			Destroy(GameObject.FindWithTag("equip").gameObject);
			Destroy(GameObject.FindWithTag("intro").gameObject);
			Destroy(GameObject.FindWithTag("outro").gameObject);
		}
		Instantiate(introUI[5]);
		Instantiate(outroUI[5]);
		player.position = new Vector3(166.94f,4.809f,-79.5f);
		player.eulerAngles = new Vector3(0,47f,0);  //rotate player
		player.GetComponent<FPSController>().SetNormalMovement();
		player.GetComponent<Rigidbody>().useGravity = true;

		// Puts the camera back at standing eye height (0.75 up). Levels 6, 7 and 10 move it to the
		// body's origin instead.
		player.Find("Camera").transform.localPosition = Vector3.up*.75f;

		curLevel = LevelState.LEVEL_5;
	}

	private void StartLevel6(bool inSequence){
		/* handleiing uninteractable objects */

		if(inSequence){
			Destroy(GameObject.FindWithTag("intro").gameObject);
			Destroy(GameObject.FindWithTag("outro").gameObject);
		}

		Instantiate(introUI[6]);
		Instantiate(outroUI[6]);
		// equips[6] is created unparented. It is the level's own scene prop rather than something
		// the player holds.
		Instantiate(equips[6]);
		player.position = new Vector3(5f,4.8f,-224.8f);
		player.eulerAngles = new Vector3(0,-90f,0);  //rotate player
		player.GetComponent<FPSController>().LockMovement(true);
		player.Find("Camera").transform.localPosition = Vector3.zero;

		curLevel = LevelState.LEVEL_6;
	}

	private void StartLevel7(bool inSequence){
		/* Intro to auto populating sprite sheets */

		if(inSequence){
			Destroy(GameObject.Find("Rock_info_panel"));  //get rid of rock info panel
			Destroy(GameObject.FindWithTag("intro").gameObject);
			Destroy(GameObject.FindWithTag("outro").gameObject);
		}

		Instantiate(introUI[7]);
		Instantiate(outroUI[7]);
		player.position = new Vector3(-5.45f,4.8f,-224.7f);
		player.eulerAngles = new Vector3(0,-90f,0);  //rotate player
		player.GetComponent<FPSController>().LockMovement(true);
		player.Find("Camera").transform.localPosition = Vector3.zero;
		GameObject.Find("Dialogue_canvas").transform.GetComponent<DialoguePanel>().enabled = true;

		curLevel = LevelState.LEVEL_7;
	}

	private void StartLevel8(bool inSequence){
		/* Handling Erroneous Input with a corrupt document */
		
		if(inSequence){
			Destroy(GameObject.Find("Dialogue_canvas_corrupt"));
			Destroy(GameObject.FindWithTag("intro").gameObject);
			Destroy(GameObject.FindWithTag("outro").gameObject);
		}

		// Level 8 creates no outro, so a later level's in-sequence setup that looks for the
		// "outro" tag will find none from this level.
		Instantiate(introUI[8]);
		Instantiate(equips[8]);
		player.position = new Vector3(-16.2f,4.8f,-224.7f);
		player.eulerAngles = new Vector3(0,-90f,0);  //rotate player
		player.GetComponent<Rigidbody>().useGravity = true;
		player.GetComponent<FPSController>().SetNormalMovement();

		curLevel = LevelState.LEVEL_8;
	}

	private void StartLevel9(bool inSequence){
		/* I.Call.Out follow the old man */

		SceneManager.LoadScene("Snow_field");
		player.position = new Vector3(-8f,4.8f,-141f);
		player.eulerAngles = new Vector3(0f, 0f,0);  //rotate player
		player.Find("Camera").transform.localPosition = Vector3.up*.75f;
		player.GetComponent<FPSController>().SetNormalMovement();
		
		curLevel = LevelState.LEVEL_9;
		level9Help = true;
	}

	public void StartLevel9Helper(){
		Instantiate(introUI[9]);
		Instantiate(outroUI[9]);	

		// Every object tagged walker must have an ElderWalk component. Otherwise GetComponent
		// returns null and setting started throws.
		GameObject[] npcs = GameObject.FindGameObjectsWithTag("walker");
		foreach(GameObject npc in npcs){
			npc.transform.GetComponent<ElderWalk>().started = true;
		}

		level9Help = false;
	}

	private void StartLevel10(bool inSequence){
		/* Into to LevEn (not_a_job), missions and logging */
		
		if(inSequence){
			Destroy(GameObject.FindWithTag("intro").gameObject);
			Destroy(GameObject.FindWithTag("outro").gameObject);
		}

		Instantiate(introUI[10]);
		Instantiate(outroUI[10]);
		player.position = new Vector3(-74.6f,22.7f,-132.3f);
		player.eulerAngles = new Vector3(0f, -90f,0);  //rotate player
		player.Find("Camera").transform.localPosition = Vector3.zero;
		player.GetComponent<FPSController>().LockMovement(true);
		player.GetComponent<Rigidbody>().isKinematic = true;
		// Attached to the Camera so that it becomes Camera child 0, which is what StartLevel11
		// destroys as the flashlight.
		Instantiate(equips[10],player.Find("Camera"));

		/* start amusing birds */

		Transform birds = GameObject.FindWithTag("birds").transform;
		// Spawns a fixed three birds under the "birds" object. StartLevel11 removes the whole
		// group.
		for(int i =0; i< 3; i++){
			Instantiate(birdPrefab,birds);
		}

		curLevel = LevelState.LEVEL_10;
		
	}

	private void StartLevel11(bool inSequence){
		/* breaking up concerns */

		if(inSequence){
			Destroy(Camera.main.transform.GetChild(0).gameObject);  //destroy flashlight
			Destroy(GameObject.FindWithTag("intro").gameObject);
			Destroy(GameObject.FindWithTag("outro").gameObject);
			Destroy(GameObject.FindWithTag("birds"));
			// Restores standard downward gravity. This is only done when coming from level 10, not
			// on a direct load.
			Physics.gravity = new Vector3(0,-9.81f,0);
		}
		Instantiate(introUI[11]);
		Instantiate(outroUI[11]);
		player.position = new Vector3(-114f,5.7f,9.7f);
		player.eulerAngles = new Vector3(0f,-90f,0);  //rotate player
		player.Find("Camera").transform.localPosition = Vector3.up*.75f;
		player.GetComponent<FPSController>().SetNormalMovement();
		player.GetComponent<Rigidbody>().useGravity=true;

		curLevel = LevelState.LEVEL_11;
	}

	private void StartLevel12(bool inSequence){
		/* freespace tutorial */

		if(inSequence){
			Destroy(GameObject.FindWithTag("intro").gameObject);
			Destroy(GameObject.FindWithTag("outro").gameObject);
		}

		Instantiate(introUI[12]);
		Instantiate(outroUI[12]);
		player.position = new Vector3(-81.2f,5.2f,126.3f);
		player.eulerAngles = new Vector3(0,-147f,0);  //rotate player
		player.Find("Camera").transform.localPosition = Vector3.up*.75f;
		player.GetComponent<FPSController>().SetNormalMovement();

		curLevel = LevelState.LEVEL_12;
	}

	private void StartLevel13(bool inSequence){
		/* Decinema */

		if(inSequence){
			Destroy(GameObject.FindWithTag("intro").gameObject);
			Destroy(GameObject.FindWithTag("outro").gameObject);
			// Turns off post-processing on the main camera, leaving the visual effect of level 12
			// behind.
			Camera.main.transform.GetComponent<PostProcessingBehaviour>().enabled = false; //undo glitch
		}

		Instantiate(introUI[13]);
		player.position = new Vector3(77,5.2f,69);
		player.eulerAngles = new Vector3(0,180,0);  //rotate player
		player.Find("Camera").transform.localPosition = new Vector3(0,.75f,0);
		player.GetComponent<FPSController>().SetNormalMovement();
		player.GetComponent<FPSController>().AlteredState(false);	//set normal movespeeds

		curLevel = LevelState.LEVEL_13;
	}


	// Use this for initialization
	private void StartGame () {
		/* called on instantiation of the level manager */

		switch(office.selectedLevel){
			case 0: StartLevel0();
					break;

			case 1: StartLevel1(false);
					break;

			case 2: StartLevel2(false);
					break;

			case 3: StartLevel3(false);
					break;

			case 4: StartLevel4(false);
					break;

			case 5: StartLevel5(false);
					break;

			case 6: StartLevel6(false);
					break;

			case 7: StartLevel7(false);
					break;

			case 8: StartLevel8(false);
					break;

			case 9: StartLevel9(false);
					break;

			case 10: StartLevel10(false);
					break;

			case 11: StartLevel11(false);
					break;
				case 12: StartLevel12(false);
					break;
			case 13: StartLevel13(false);
					break;

			default: print("unknwon level code from office manager");
					break;
		}
	}
}
