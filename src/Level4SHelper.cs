using UnityEngine;

public class Level4SHelper : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Throws if no object named "Level_Manager_S" exists in the loaded scenes.
        LevelManagerS lMan = GameObject.Find("Level_Manager_S").transform.GetComponent<LevelManagerS>();

        if (lMan.curLevel == LevelManagerS.LevelState.LEVEL_4)
        {
            lMan.StartLevel4Helper();
        }
    }
}
