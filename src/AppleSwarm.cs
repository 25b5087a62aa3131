/*
 * Stays idle until Awaken starts its particle system and finds the "player"-tagged object; from
 * then on it turns to face that player every frame.
 */
using UnityEngine;

public class AppleSwarm : MonoBehaviour {
    /*** Variables ***/
        Transform player;
        bool sleeping = true;

    /*** Built-ins ****/
        void Start() {

        }

        void Update() {
            // player is only assigned in Awaken, so this check keeps Update from reading it before
            // then.
            if (!sleeping) {
                transform.LookAt(player.position);
            }
        }

        public void Awaken() {
            sleeping = false;
            transform.GetComponent<ParticleSystem>().Play();
            player = GameObject.FindWithTag("player").transform;
        }
            
}
