using UnityEngine;

/// <summary>
/// Glitches one random bird at start and reports it once the player holds the zoom on it.
/// </summary>
public class Binoculars : MonoBehaviour {
    /*** Variables ***/
        //the bird to search for
        Transform glitchedBird;

        
        public float rayLength;
        public float buttonRadius;
        public float range;

        bool glitchFound;
        
    /*** Built-ins ***/
        void Start() {
            //find a single bird to glitch
            var allBirds = GameObject.FindGameObjectsWithTag("bird");
            // Throws if no object is tagged "bird".
            glitchedBird = allBirds[Random.Range(0, allBirds.Length)].transform;
            glitchedBird.GetComponent<Bird>().GlitchOut();
        }
        
        void Update() {
            // Button down zooms, release zooms out, and only the frames in between check the aim.
            if (Input.GetMouseButtonDown(0) && !PauseUI.paused) {
                ZoomView();
            } else if (Input.GetMouseButtonUp(0)) {
                ZoomOut();
            } else if (Input.GetMouseButton(0) && !glitchFound) {
                //if the bird is found, can't find again
                if (CheckAllignment()) {
                    // Set first so the find is reported once.
                    glitchFound = true;
                    GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
                }
            }
        }

    /*** User-defined ***/
        //performs the zooming in
            //cover is disabled, lenses use shader because they're transparent
        void ZoomView() {
            transform.Find("Binocs").GetComponent<MeshRenderer>().enabled = false;
            transform.Find("Lenses").GetComponent<MeshRenderer>().enabled = false;
            // Fog is thinned while zoomed so distant birds show; ZoomOut restores 0.01.
            RenderSettings.fogDensity = 0.0075f;

            // A 10 degree view against the normal 70 gives the zoom.
            Camera.main.fieldOfView = 10f;


        }

        void ZoomOut() {
            transform.Find("Binocs").GetComponent<MeshRenderer>().enabled = true;
            transform.Find("Lenses").GetComponent<MeshRenderer>().enabled = true;
            Camera.main.fieldOfView = 70f;
            RenderSettings.fogDensity = 0.01f;
        }

        //checks if you're alligned with a bird
        bool CheckAllignment() {
            Vector3 pInit = Vector3.forward * rayLength;
            Vector3 pDir = Quaternion.Euler(Camera.main.transform.eulerAngles) * pInit;

            Vector3 origin = Camera.main.transform.position;

            //calculates how many rayLengths will fit and loops rayLengths number of times
            int n = 0;
            float totalRange = range;
            float distance = 0f;

            // Same stepped sampling along the view as the other aim checks; rayLength must be
            // above zero.
            while (rayLength * n <= totalRange) {
                //if distance between two vectors (origin and end of ray) is less than radius it returns true
                distance = (glitchedBird.transform.position - (origin + pDir * n)).magnitude;
                if (distance <= buttonRadius) {

                    return true;
                }
                n++;
            }
            
            return false;
        }
}
