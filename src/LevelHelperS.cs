/*
 * On scene start, looks up the object named Level_Manager_S and runs its level helper, but only
 * when its current level is LEVEL_4 or LEVEL_9.
 */
using UnityEngine;

public class LevelHelperS : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        LevelManagerS lMan = GameObject.Find("Level_Manager_S").transform.GetComponent<LevelManagerS>();

        if (lMan.curLevel == LevelManagerS.LevelState.LEVEL_4)
        {
            lMan.StartLevel4Helper();
        } else if (lMan.curLevel == LevelManagerS.LevelState.LEVEL_9)
        {
            lMan.StartLevel9Helper();
        }
    }
}
