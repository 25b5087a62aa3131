using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// Clicking the cauldron blurs the view, alters the player's movement and reports the glitch.
/// </summary>
public class Cauldren : MonoBehaviour {
    /*** Variables ***/
        public float rayLength;
        public float buttonRadius;
        public float range;

        public PostProcessingProfile blurry;
    /*** Built-ins ***/
        // Start is called before the first frame update
        void Start() {

        }

        // Update is called once per frame
        void Update() {
            // There is no one-time guard, so each aligned click reports and reapplies the effect.
            if (Input.GetMouseButtonUp(0) && Alligned()) {
                ActivateGlitch();
            }
        }
    /*** User-defined ***/
        bool Alligned() {
            Vector3 pInit = Vector3.forward * rayLength;
            Vector3 pDir = Quaternion.Euler(Camera.main.transform.eulerAngles) * pInit;

            Vector3 origin = Camera.main.transform.position;

            //calculates how many rayLengths will fit and loops rayLengths number of times
            int n = 0;
            float totalRange = range;
            float distance = 0f;

            // Stepped sampling along the view; rayLength must be above zero or this never ends.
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

        void ActivateGlitch() {
            //glitch effect!!!
            GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
            // Turned on before the profile swap so the blurred profile is used at once.
            Camera.main.transform.GetComponent<PostProcessingBehaviour>().enabled = true;
            Camera.main.transform.GetComponent<PostProcessingBehaviour>().profile = blurry;
            
            // The player must carry the "player" tag with an FPSController.
            GameObject.FindWithTag("player").transform.GetComponent<FPSController>().AlteredState(true);

        }
}
