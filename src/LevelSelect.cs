using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic; //just to get public lists made easy or dictionaries

/// <summary>
/// Level-select panel. It steps through the levels unlocked for the game named by g_id and loads
/// nextScene with the chosen level.
/// </summary>
public class LevelSelect : MonoBehaviour {
	/* script that manages level select interactions */
	public static bool engaged = false;

	public Sprite[] previews;
	public string[] titles;
	private int highestLevel, curLevel;
	private Image preview;
	private Text title;
	private FPSController player;
	public string nextScene;
	private OfficeManager office;
	public string g_id;


	// Use this for initialization
	void Start () {
		preview = transform.Find("Level_preview").GetComponent<Image>();
		title = transform.Find("Level_title").GetComponent<Text>();
		preview.sprite = previews[0];
		// Before Engage runs, highestLevel is 0, so cycling stays on level 0.
		title.text = titles[0];

		/* get player stuff */
		player = GameObject.FindWithTag("player").transform.GetComponent<FPSController>();
		office = GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>();
	}

	// Update is called once per frame
	void Update () {
		if(engaged && Input.GetKeyDown(KeyCode.Escape)){
			Engage(false);
		}
	}

	public void Engage(bool activated){
		/* activates/deactivates interaction based on boolean input */
		if(activated){
			Cursor.lockState = CursorLockMode.None;
			player.LockMovementAndRotation(true);
			HardcodePlayerRotation();
			UpdateHighestLevel();

		}else{
			Cursor.lockState = CursorLockMode.Locked;
			player.SetNormalMovement();
		}
		engaged = activated;
	}

	/// <summary>
	/// Wraps around within 0..highestLevel. For example, with highestLevel 3, the sequence 3 then
	/// Next gives 0. previews and titles must hold highestLevel+1 entries.
	/// </summary>
	public void NextLevel(){
		/* sets current level to next, or zeroth level if at max */
		if(curLevel<highestLevel){
			curLevel++;
		}else{
			curLevel = 0;
		}
		UpdateThumbnail();
	}

	public void PreviousLevel(){
		/* sets current level to previous, or max level if at zeroth */
		if(curLevel>0){
			curLevel--;
		}else{
			curLevel = highestLevel;
		}
		UpdateThumbnail();
	}

	private void UpdateThumbnail(){
		/* updates the image thumbnail and description of the current level */

		preview.sprite = previews[curLevel];
		title.text = titles[curLevel];
	}

	public void EnterLevel(){
		/* called from LevelSelect button. Gets necessary variables to inform automatic level selection maker	*/
		print("entering level");
		office.selectedLevel = curLevel; //pass along level data
		print("officeManager.selectedLevel: "+office.selectedLevel);
		office.playerPos = GameObject.FindWithTag("player").transform.position;	//pass along position data
		player.SetNormalMovement();
		SceneManager.LoadScene(nextScene);
	}

	private void UpdateHighestLevel(){
		/* Used to decide the highest level the player has completed so far */
		if(g_id == "NM"){
			highestLevel = office.highestLevelNM;
		}else if(g_id =="S"){
			highestLevel = office.highestLevelS;
		}else if(g_id =="CK"){
			highestLevel = office.highestLevelCK;
		}else{
			print("unknown g_id. Cannot determine highest level");
		}
	}

	private void HardcodePlayerRotation(){
		/* overrides the player's camera angle based on g_id */
		if(g_id == "NM"){
			player.transform.Find("Camera").eulerAngles = new Vector3(0,90,0);
			
		}else if(g_id =="S"){
			player.transform.Find("Camera").eulerAngles = new Vector3(0,90,0);
			
		}else if(g_id =="CK"){
			player.transform.Find("Camera").eulerAngles = new Vector3(0,180,0);
			
		}else{
			print("unknown g_id. Cannot determine highest level");
		}
	}
}
