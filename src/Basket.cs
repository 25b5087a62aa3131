using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Counts apples dropped in; the tenth wakes the swarm and reports the glitch.
/// </summary>
public class Basket : MonoBehaviour {

    /*** Variables ***/
        public bool nearBasket;
        public Hand hand;
        int apples;
        public Text appleText;

    /*** Built-ins ***/
        void Start() {

        }

        void Update() {
            //if ball is in hand and clicks and is near basket
            if (nearBasket && Input.GetMouseButtonUp(0) && hand.hasApple) {
                // hasApple is required, so a click with an empty hand adds nothing.
                AddApple();
            }
        }
    /*** User-defined ***/
    

    /*** Cross-class ***/
        void OnTriggerEnter(Collider other) {
            nearBasket = true;
        }

        void OnTriggerExit(Collider other) {
            nearBasket = false;
        }

        void AddApple() {
            //removes apple from player's hand
            hand.DropApple();

            apples++;
            appleText.text = "Apples: " + apples;

            // Fires on the tenth apple only, so the font shrinks and the find is reported once.
            if (apples == 10) {
                //wake up apple swarm
                transform.Find("Apple_Swarm").transform.GetComponent<AppleSwarm>().Awaken();
                appleText.text = "Apples: Undead";
                appleText.fontSize -= 40;
                GameObject.FindWithTag("outro").GetComponent<OutroUI>().NotifyBugFound();
            }
        }
}
