/*
 * Keeps the player's office progress (latest email index, highest cleared level per world and roof
 * access) in one object that survives scene loads, and writes it to and reads it from a JSON file
 * under the persistent data path. Awake lets only the first instance live through a static flag,
 * and Start then marks that instance persistent and loads the save. HasNewEmail moves the email
 * counter forward one step at a time when the matching code and level condition hold; code 3 also
 * unlocks the roof door. ResetGame zeroes progress, refreshes the phone, TVs and roof door, then
 * saves.
 */
using System.IO;
using UnityEngine;

public class OfficeManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives any one object; the first Awake sets it and nothing here clears it,
    /// so every later instance destroys itself.
    /// </summary>
    public static bool created = false;

    public int selectedLevel; // 0 = noMans, 1= space, 2 = candy

    // checkpoint vars
    public Vector3 playerPos;

    // highest level cleared variables
    public int highestLevelNM = 0;
    public int highestLevelS = 0;
    public int highestLevelCK = 0;

    // max level variables
    public int maxLevelNM;
    public int maxLevelS;
    public int maxLevelCK;

    // email status
    public int latestEmail;

    // roof access status
    public bool roofAccess = false;

    void Awake()
    {
        if (!created)
        {
            created = true;
        }
        else
        {
            // Any later instance is removed so the first one keeps the progress it already loaded.
            Destroy(this.transform.gameObject);
        }
    }

    void Start()
    {
        // Runs after Awake has removed duplicates, so only the surviving instance is made
        // persistent and loads the file.
        DontDestroyOnLoad(this.transform.gameObject);

        LoadGame();
    }

    void Update()
    {

    }

    /// <summary>
    /// Returns true at most once per code, because it only matches when latestEmail equals the code
    /// and the increment makes a repeat call fail. Example: latestEmail 1, highestLevelNM 3,
    /// maxLevelNM 3; code 1 passes and latestEmail becomes 2, so asking again with 1 returns false.
    /// </summary>
    public bool HasNewEmail(int emailCode)
    {
        print("checking for new mail: email code: " + emailCode);

        if (emailCode == 0) // chckpoint check
        {
            print("checking with code 0, and latestemail: " + latestEmail);
            if (latestEmail == emailCode)
            {
                latestEmail++;
                return true;
            }
        }
        else if (emailCode == 1) // noMans level1 completed
        {
            if (latestEmail == emailCode && highestLevelNM >= maxLevelNM)
            {
                latestEmail++;
                return true;
            }
        }
        else if (emailCode == 2) // space level 1 completed
        {
            if (latestEmail == emailCode && highestLevelS >= maxLevelS)
            {
                latestEmail++;
                return true;
            }
        }
        else if (emailCode == 3) // candy lvl 1 completed
        {
            if (latestEmail == emailCode && highestLevelCK >= maxLevelCK)
            {
                latestEmail++;
                // Set before the door refresh below, so the door re-checks its lock after the flag
                // has changed.
                roofAccess = true;
                // update roof access door
                GameObject.Find("Roof_access").transform.GetComponent<door>().CheckLocked();
                return true;
            }
        }

        return false;
    }

    ///  SAVE AND LOAD FUNCTIONALITY //  

    public void SaveGame(bool makeSound)
    {
        // save player data
        OfficeData data = new OfficeData();
        data.latestEmail = latestEmail;
        data.highestLevelNM = highestLevelNM;
        data.highestLevelS = highestLevelS;
        data.highestLevelCK = highestLevelCK;
        data.roofAccess = roofAccess;

        // The whole progress record goes into one JSON file and replaces any earlier one;
        // selectedLevel, playerPos and the max levels are not saved.
        File.WriteAllText(Application.persistentDataPath + "/pg.dat", JsonUtility.ToJson(data));

        if (makeSound)
        {
            transform.GetComponent<AudioSource>().Play();
        }
    }

    public void LoadGame()
    {
        if (File.Exists(Application.persistentDataPath + "/pg.dat"))
        {
            // load player data
            OfficeData data = null;
            // Text that FromJson cannot parse throws ArgumentException, which is swallowed; data
            // then stays null and the early return keeps the current in-memory values.
            try
            {
                data = JsonUtility.FromJson<OfficeData>(File.ReadAllText(Application.persistentDataPath + "/pg.dat"));
            }
            catch (System.ArgumentException)
            {
            }

            if (data == null)
            {
                return;
            }

            // latestEmail counts emails already delivered, so the phone is given latestEmail - 1
            // as its highest index; with latestEmail 0 that is -1, which SmartPhone.ShowEmail
            // treats as no emails.
            latestEmail = data.latestEmail;
            highestLevelNM = data.highestLevelNM;
            highestLevelS = data.highestLevelS;
            highestLevelCK = data.highestLevelCK;
            roofAccess = data.roofAccess;

            // update email display
            GameObject.FindWithTag("smartphone").transform.GetComponent<SmartPhone>().LoadEmails(latestEmail - 1);
        }
    }

    /// <summary>
    /// Fields are zeroed before the phone, TVs and door refresh, and SaveGame runs last so the file
    /// holds the reset state; the max levels are left as they are.
    /// </summary>
    public void ResetGame()
    {
        latestEmail = 0;
        highestLevelNM = 0;
        highestLevelS = 0;
        highestLevelCK = 0;

        // update email display
        GameObject.FindWithTag("smartphone").transform.GetComponent<SmartPhone>().ResetEmails();

        roofAccess = false;

        // the TVs and the roof door take their locks from the values just reset
        foreach (GameObject t in GameObject.FindGameObjectsWithTag("tv"))
        {
            t.GetComponent<tv>().CheckLocked();
        }
        GameObject.Find("Roof_access").transform.GetComponent<door>().CheckLocked();

        SaveGame(false);
    }
}

/// <summary>
/// Shape of the save file; JsonUtility matches fields by name, so renaming one makes older saves
/// load that field as its default.
/// </summary>
[System.Serializable]
class OfficeData
{
    public int latestEmail;
    public int highestLevelNM;
    public int highestLevelCK;
    public int highestLevelS;
    public bool roofAccess;
}
