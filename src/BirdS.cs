using UnityEngine;

/// <summary>
/// Flies between random perches and, when clicked while not paused, falls upward and reports the
/// glitch.
/// </summary>
public class BirdS : MonoBehaviour {
    /*** Variables ***/
        public bool onPerch;
        Transform perches;
        Vector3 velocityUnit;
        public float speed;

        Animator anim8r;
        bool animPaused;
        bool defected;

        public float rayLength;
        public float buttonRadius;
        public float range;

    /*** Built-ins ***/
        void Start() {
            // Must run before the first Update, which reads perches.
            PickPerch();
            anim8r = transform.GetComponent<Animator>();
        }
        
        void Update() {
            // onPerch is only ever set while choosing a perch, so a new target is picked at once
            // and the bird never waits.
            if (onPerch) {
                PickNewPerch();
            } else if (!animPaused) {
                Fly();
                // Flying stops once paused and the animator gets "pause"; "resume" is sent only
                // when unpaused.
                if (PauseUI.paused) {
                    animPaused = true;
                    anim8r.SetTrigger("pause");
                }
            } else if (!PauseUI.paused) {
                animPaused = false;
                anim8r.SetTrigger("resume");
            }
            // Clicking on the bird calls Defect once; holding the button does not report the find
            // again.
            if (!animPaused && !defected && Input.GetMouseButton(0) && Alligned()) {
                Defect();
            }
        }
    /*** User-defined ***/
        void PickPerch() {
            //places the bird on a random perch
            perches = GameObject.FindWithTag("perches").transform;
            transform.position = perches.GetChild(Random.Range(0, perches.childCount)).transform.position;
            onPerch = true;
        }

        public void PickNewPerch() {
            //chooses a perch for the bird to go to
            Transform chosenPerch = perches.GetChild(Random.Range(0, perches.childCount)).transform;
            //ensures the perch isnt the one we're currently on
            while ((chosenPerch.position - transform.position).sqrMagnitude < 12) {
                chosenPerch = perches.GetChild(Random.Range(0, perches.childCount)).transform;
            }

            velocityUnit = (chosenPerch.position - transform.position).normalized;
            transform.LookAt(chosenPerch);

            onPerch = false;
        }

        void Fly() {
            // Moves in a straight line; the perch's trigger (Perch) sets onPerch on arrival.
            transform.position += velocityUnit * Time.deltaTime * speed;
        }
        
        //checks if player is aligned, creates criteria for actions involving alligned cursos
        bool Alligned() {
            Vector3 pInit = Vector3.forward * rayLength;
            Vector3 pDir = Quaternion.Euler(Camera.main.transform.eulerAngles) * pInit;

            Vector3 origin = Camera.main.transform.position;

            //calculates how many rayLengths will fit and loops rayLengths number of times
            int n = 0;
            float totalRange = range;
            float distance = 0f;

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

        void Defect() {
            defected = true;
            //disables path implementation basically, switches to constant gravity
            Rigidbody rb = transform.GetComponent<Rigidbody>();
            rb.useGravity = true;
            //sets all bodies to fall upwards
            Physics.gravity = Vector3.up * 10f;
            // Frees all axes so the bird can tumble.
            rb.constraints = RigidbodyConstraints.None;

            GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
        }
}
