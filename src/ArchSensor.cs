/*
 * The first time any collider enters the trigger, calls AdditionalArch on the LevitateGlitch
 * component of levitator, if one is assigned; later entries do nothing.
 */
using UnityEngine;

public class ArchSensor : MonoBehaviour {
    /*** Variables ***/
        public Transform levitator;
        bool triggered;
    
    /*** BUILT-INs ***/
        void Start() {

        }

        void Update() {

        }

        void OnTriggerEnter(Collider other) {
            if (!triggered) {
                triggered = true;
                if (levitator != null) {
                    levitator.GetComponent<LevitateGlitch>().AdditionalArch();
                }
            }
        }
    
}
