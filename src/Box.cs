using UnityEngine;

/// <summary>
/// Held while the mouse is down: parented to the camera and made kinematic so it follows the view.
/// </summary>
public class Box : MonoBehaviour {
   /*** Variables ***/
        public bool inHand;
        public float rayLength;
        public float buttonRadius;
        public float range;

        Transform boxes;
    /*** Built-ins ***/
        void Start() {
            // The first parent is kept so the box goes back there when dropped.
            boxes = transform.parent;
        }
        
        void Update() {
            if (!inHand) {
                //when you click on box, pick it up
                if (Input.GetMouseButtonDown(0) && CheckAllignment()) {
                    inHand = true;
                    transform.parent = GameObject.FindWithTag("player").transform.Find("Camera");
                    transform.GetComponent<Rigidbody>().isKinematic = true;
                }
            } else {
                //when you release, drop it down
                if (Input.GetMouseButtonUp(0)) {
                    // Back under its old parent and under physics again so it falls.
                    transform.parent = boxes;
                    transform.GetComponent<Rigidbody>().isKinematic = false;
                    inHand = false;
                }
            }   
        }
        bool CheckAllignment() {
            Vector3 pInit = Vector3.forward * rayLength;
            Vector3 pDir = Quaternion.Euler(Camera.main.transform.eulerAngles) * pInit;

            Vector3 origin = Camera.main.transform.position;

            //calculates how many rayLengths will fit and loops rayLengths number of times
            int n = 0;
            float totalRange = range;
            float distance = 0f;

            // Stepped sampling along the view; rayLength must be above zero or the loop never
            // ends.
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
    /*** User-defined ***/
    
}
