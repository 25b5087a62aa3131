/*
 * While the game is not paused, slides the object along world negative x at boatSpeed units per
 * second.
 */
using UnityEngine;

public class Boat : MonoBehaviour {

    /*** Variables ***/
        public float boatSpeed;
    /*** Builtins ***/
        void Start() {

        }
        
        void Update() {
            if (!PauseUI.paused) {
                Drift();
            }
        }
    
    /*** User-defined ***/
        void Drift() {
            transform.position += Vector3.left * boatSpeed * Time.deltaTime;
        }
}
