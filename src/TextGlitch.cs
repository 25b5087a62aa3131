/*
 * Makes a UI Text strobe at random. Each idle frame it starts a burst with probability glitchRate,
 * then alternates strobeColor and normal one frame each for 3 to 5 flashes before going idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextGlitch : MonoBehaviour {
	Text text;

	public float glitchRate;

	public Color normal;
	public Color strobeColor;

	bool glitched;
	int strobe;
	int strobeCount;
	bool strobeToggle;

	// Use this for initialization
	void Start () {
		text = transform.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!glitched){
			if (Random.Range(0.0f, 1.0f) < glitchRate){
				glitched = true;
				// The integer overload of Range excludes 6.
				strobeCount = Random.Range(3, 6);
				strobe = 0;
				strobeToggle = false;
			}
		}
		else{
			Glitch();
		}
	}

	void Glitch(){
		if (strobe < strobeCount){
			if (!strobeToggle){
				text.color = strobeColor;
				strobeToggle = true;
			}
			else{
				text.color = normal;
				strobeToggle = false;
				strobe++;
			}
		}
		else{
			glitched = false;
		}
	}
}
