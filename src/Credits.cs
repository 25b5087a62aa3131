/*
 * Scrolls this object upward at speed units per second, with the tagged player frozen, and returns
 * to the "office_4" scene once its local height passes 500. The return puts the player at the
 * office manager's stored playerPos and restores normal movement and the locked cursor. It also
 * destroys the equip and level manager objects and clears the created flags of the level managers
 * and the splash screen.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour
{
    public float speed;

	// Use this for initialization
	void Start ()
    {
        Transform player = GameObject.FindWithTag("player").transform;
        // Kinematic, so physics doesn't move the player while movement and rotation are locked.
        player.GetComponent<Rigidbody>().isKinematic = true;
        player.GetComponent<FPSController>().LockMovementAndRotation(true);
    }
	
	// Update is called once per frame
	void Update ()
	{
	    Scroll();
	}

    void Scroll()
    {
        transform.localPosition += Vector3.up * Time.deltaTime * speed;
        if (transform.localPosition.y > 500f)
        {
            SaveAndExit();
        }
    }

    void SaveAndExit()
    {
        SceneManager.LoadScene("office_4");
        OfficeManager man = GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>();
        GameObject.FindWithTag("player").transform.position = man.playerPos;
        GameObject.FindWithTag("player").GetComponent<FPSController>().SetNormalMovement();
        Cursor.lockState = CursorLockMode.Locked;
        GameObject equip = GameObject.FindWithTag("equip");
        if (equip!=null)
        {
            Destroy(equip);
        }
        GameObject levelManager = GameObject.FindWithTag("level_manager");
        LevelManagerNM.created = false;
        LevelManagerS.created = false;
        LevelManagerCK.created = false;
        SplashScreen.created = false;
        Destroy(levelManager);
    }
}
