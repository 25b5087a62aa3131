using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the output slot with the bat sprite, disables the button and reports the glitch.
/// </summary>
public class Crafting : MonoBehaviour {
    /*** Variables ***/
        public Image output;
        public Transform button;
        public Sprite batSprite;
    /*** Built-ins ***/
        // Start is called before the first frame update
        void Start() {
            print("i exist");
        }

        // Update is called once per frame
        void Update() {
            
        }
    /*** User-defined ***/
        public void Craft() {
            output.sprite = batSprite;
            output.color = Color.white;
            // Disabled so the craft and report happen once.
            button.GetComponent<Button>().interactable = false;
            GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
        }
}
