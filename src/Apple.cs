using UnityEngine;

/// <summary>
/// Picks this apple up when the player clicks while inside its trigger, holds no apple and the
/// crosshair is on it.
/// </summary>
public class Apple : MonoBehaviour {

    /*** Variables ***/
        private bool withinRange;
        public float rayLength;
        public float buttonRadius;
        public float range;

        public Hand hand;

    /*** Built-ins ***/
        void Start() {

        }
        

        void Update() {
            //checks when player clicks
            if (withinRange && !hand.hasApple &&  Input.GetMouseButtonUp(0) && CheckAllignment()) {
                //picks the apple if aligned to crosshair
                Destroy(transform.gameObject);
                // Runs after Destroy in the same frame, since Destroy only takes effect at the end
                // of the frame.
                hand.PickApple();
            }
        }
    /*** User-defined ***/
        bool CheckAllignment() {
            Vector3 pInit = Vector3.forward * rayLength;
            Vector3 pDir = Quaternion.Euler(Camera.main.transform.eulerAngles) * pInit;

            Vector3 origin = Camera.main.transform.position;

            //calculates how many rayLengths will fit and loops rayLengths number of times
            int n = 0;
            float totalRange = range;
            float distance = 0f;

            // Samples points every rayLength along the view up to range; with rayLength 0.5 and
            // range 3 that is n = 0..6, seven checks. A rayLength of zero never ends the loop.
            while (rayLength * n <= totalRange) {
                //if distance between two vectors (origin and end of ray) is less than radius it returns true
                distance = (transform.position - (origin + pDir * n)).magnitude;
                if (distance <= buttonRadius) {
                    return true;
                }
                n++;
            }
            
            return false;
        }
    /*** Cross-class ***/
        void OnTriggerEnter(Collider other) {
            // Any collider sets this, not only the player.
            withinRange = true;
        }
        
        void OnTriggerExit(Collider other) {
            withinRange = false;
        }   
    
}
