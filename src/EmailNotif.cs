/*
 * Shows or hides the email notification by setting three things together: this object's canvas,
 * the unread icon under the smartphone's Email_button, and the smartphone's unreadMail flag.
 * CheckForMail asks the office manager whether the given code brings new mail. If it does, it
 * advances the smartphone's messages, shows the notification, plays the sound, has every tagged tv
 * re-check its lock and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmailNotif : MonoBehaviour
{
    public Sprite emailImg;

    OfficeManager officeMan;

    SmartPhone smartphone;
	// Use this for initialization
	void Start ()
    {
        officeMan = GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>();
        smartphone = GameObject.FindWithTag("smartphone").transform.GetComponent<SmartPhone>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void EnableEmailNotification(bool enabled)
    {
        transform.GetComponent<Canvas>().enabled = enabled;
        smartphone.transform.Find("Email_button").Find("Unread_icon").GetComponent<Image>().enabled = enabled;
        smartphone.unreadMail = enabled;
    }

    public void CheckForMail(int emailCode)
    {
        if (officeMan.HasNewEmail(emailCode))
        {
            smartphone.ReceiveNextMessage();
            EnableEmailNotification(true);
            transform.GetComponent<AudioSource>().Play();
            GameObject[] tvs = GameObject.FindGameObjectsWithTag("tv");
            foreach (GameObject tv in tvs)
            {
                tv.transform.GetComponent<global::tv>().CheckLocked();
            }
            officeMan.SaveGame(false);
        }
    }
}
