/*
 * When any collider enters this trigger, the image on the first grandchild fades to opaque black
 * over fadeTime seconds. After that the object tagged "equip" is removed and the scene named in
 * creditsScene is loaded. OnTriggerEnter only sets the flag, and Update drives the fade each frame
 * from then on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CreditTrigger : MonoBehaviour
{
    bool creditsTriggered;

    public float fadeTime;
    float fadeTimer;
    float fadePerSec;
    Image bg;

    public string creditsScene;
    Color tempColor;

    float alpha;
    
	// Use this for initialization
	void Start ()
    {
        // Alpha rises by this much per second, so it reaches 1 just as fadeTimer reaches fadeTime;
        // with fadeTime 2, alpha climbs 0.5 per second.
        fadePerSec = 1f / fadeTime;
        bg = transform.GetChild(0).GetChild(0).GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (creditsTriggered)
        {
            FadeToCredits();
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (!creditsTriggered)
        {
            creditsTriggered = true;
        }
    }

    void FadeToCredits()
    {
        fadeTimer += Time.deltaTime;
        alpha += fadePerSec * Time.deltaTime;
        tempColor = new Color(0, 0, 0, alpha);
        bg.color = tempColor;
        if (fadeTimer > fadeTime)
        {
            print("load scene credits");
            GameObject equip = GameObject.FindWithTag("equip");
            if (equip)
            {
                Destroy(equip);
            }
            SceneManager.LoadScene(creditsScene);
        }
    }

    public void TriggerCredits()
    {
        print("no body");
    }
}
