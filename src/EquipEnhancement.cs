/*
 * Counts presses of the enhance button and shows the count out of five in the Stats text. The
 * fifth press makes the button look disabled by copying its disabled colour into the normal,
 * highlighted and pressed colours, and relabels it as maxed out. The button still responds, and
 * the sixth press notifies the outro UI that a bug was found.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipEnhancement : MonoBehaviour
{
    int stats;
    int baseSlots = 5;

    Text statText;
    Button enhanceButton;

	// Use this for initialization
	void Start ()
    {
        statText = transform.Find("Stats").GetComponent<Text>();
        enhanceButton = transform.Find("Enhance_Button").GetComponent<Button>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void Enhance()
    {
        stats += 1;
        statText.text = "Upgraded Stats:\n" + stats + "/5";
        if (stats == baseSlots)
        {
            ColorBlock colors = enhanceButton.colors;
            colors.normalColor = enhanceButton.colors.disabledColor;
            colors.highlightedColor = enhanceButton.colors.disabledColor;
            colors.pressedColor = enhanceButton.colors.disabledColor;
            enhanceButton.colors = colors;
            transform.Find("Enhance_Button").GetChild(0).GetComponent<Text>().text = "Enhance\nButton\n(maxed out)";
        }
        else if (stats == baseSlots +1)
        {
            GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
        }
    }
}
