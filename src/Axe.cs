using UnityEngine;

public class Axe : MonoBehaviour {

    /*** Variables ***/
        bool chopping;
        /// <summary>
        /// Tracks one chop at a time; clicks during the animation are ignored.
        /// </summary>
        Animator anim8r;
        public bool chopped;
        bool leftIdle;

    /*** BuiltIns ***/
        void Start() {
            anim8r = transform.GetComponent<Animator>();
        }

        void Update() {
            //ifn not chopping, we just wait for the ishput
            if (!chopping) {
                // chopped is true for only one frame, so readers must poll it every frame.
                chopped = false;
                //if player inishputs, starts chopping process
                if (Input.GetMouseButtonUp(0)) {
                    //does animation
                    anim8r.SetTrigger("chop");
                    chopping = true;
                //if currently chopping, we wait for animation to end
                }
            }else{
                
                WaitForEndChop();
            }
        }
    /*** User-defined ***/
        void WaitForEndChop() {
            // The chop ends when layer 0, having left the state named "Idle" for the chop, is back
            // in it; renaming that state leaves chopping stuck.
            if (!anim8r.GetCurrentAnimatorStateInfo(0).IsName("Idle")) {
                leftIdle = true;
            } else if (leftIdle) {
                leftIdle = false;
                chopping = false;
                chopped = true;
            }
        }
    
}
