using UnityEngine;
using UnityEngine.SceneManagement;

public class StartMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Continue: removes the new-game flag so the office keeps the saved progress.
    /// </summary>
    public void StartGame() {
        Destroy(GameObject.Find("New_Game_Flag"));

        SceneManager.LoadScene("office_4"); // start game at the office
    }

    /// <summary>
    /// The new-game flag is kept across the load, which makes the office splash reset progress.
    /// </summary>
    public void NewGame() {
        DontDestroyOnLoad(GameObject.Find("New_Game_Flag"));
        // get into the main game
        SceneManager.LoadScene("office_4"); // start game at the office
    }
}
