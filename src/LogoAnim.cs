using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic; //just to get public lists made easy or dictionaries

public class LogoAnim : MonoBehaviour {
	/* loads SCENE_MOD */
	public Sprite[] frames;
	private int curSprite;
	public float frameDuration;
	private float frameTimer;
	private Image im;
	public AudioClip Cbeep, Gbeep;
	private AudioSource audioS;

	public string nextScene;//editor controlled for sceneloading

	// Use this for initialization
	void Start () {
		im = transform.GetComponent<Image>();
		audioS = transform.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		PlayFrames();
	}

	/// <summary>
	/// Each frame shown adds one to curSprite. The beeps are tied to the counts 1 and 69, which
	/// correspond to frames[0] and frames[68].
	/// </summary>
	private void PlayFrames(){
		/* rapidly switches through sprites of a logo, and play a sound on certains frames */
		frameTimer+=Time.deltaTime;
		if(frameTimer>frameDuration){
			frameTimer = 0;
			im.sprite = frames[curSprite];
			curSprite++;

			if(curSprite == 1){
				audioS.clip = Cbeep;
				audioS.Play();
			}else if(curSprite == 69){
				audioS.clip = Gbeep;
				audioS.Play();
			}

			// At the end of the frames the next scene loads. If the load has not yet taken effect,
			// a further tick would index past the end of frames.
			if(curSprite >=frames.Length){

				SceneManager.LoadScene(nextScene);//move to console
			}
		}
	}
}
