using UnityEngine;

/// <summary>
/// Opens when clicked, steps through title and three pages, and reports the glitch on reaching the
/// last page.
/// </summary>
public class Book : MonoBehaviour {
    /*** Variables ***/
        public float rayLength;
        public float buttonRadius;
        public float range;

        enum BookState{IDLE, TITLE, PAGE_0, PAGE_1, PAGE_2};
        BookState myState;
        Transform[] pages;
        FPSController player;
        Transform playerT;
        
    /*** Built-ins ***/
        void Start() {
            //we load in all the pages
            pages = new Transform[4];
            pages[0] = transform.Find("Title");
            pages[1] = transform.Find("Page_0");
            pages[2] = transform.Find("Page_1");
            pages[3] = transform.Find("Page_2");

            // The player must carry the "player" tag and an FPSController, with a child named
            // "Camera".
            player = GameObject.FindWithTag("player").transform.GetComponent<FPSController>();
            playerT = player.transform;
        }
        
        void Update() {
            //if the book is closed
            if (myState == BookState.IDLE) {
                if (Input.GetMouseButtonUp(0) && CheckAllignment()) {
                    //when we open the book, we reset the player's camera
                    myState = BookState.TITLE;
                    pages[0].gameObject.SetActive(true);
                    // Resets the camera to look straight ahead so the pages face the player.
                    playerT.Find("Camera").eulerAngles = Vector3.zero;
                    //player still can't move, but can see the cursor
                    player.LockMovementAndRotation(true);
                    Cursor.lockState = CursorLockMode.None;
                }
            } else {
                // Lock and free cursor are applied again each frame while open, so nothing else
                // can take them back.
                player.LockMovementAndRotation(true);
                Cursor.lockState = CursorLockMode.None;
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

        //goes through the pages one after another
        public void NextPage() {
            // Each call moves one state on; the last returns to IDLE and gives back control.
            switch (myState) {
                // NextPage does nothing while closed.
                case BookState.IDLE:
                    break;
                case BookState.TITLE:
                    myState = BookState.PAGE_0;
                    pages[0].gameObject.SetActive(false);
                    pages[1].gameObject.SetActive(true);
                    break;
                case BookState.PAGE_0:
                    myState = BookState.PAGE_1;
                    pages[1].gameObject.SetActive(false);
                    pages[2].gameObject.SetActive(true);
                    break;
                case BookState.PAGE_1:
                    myState = BookState.PAGE_2;
                    pages[2].gameObject.SetActive(false);
                    pages[3].gameObject.SetActive(true);
                    // Reported each time the book reaches its last page, so rereading reports
                    // again.
                    GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
                    break;
                case BookState.PAGE_2:
                    myState = BookState.IDLE;
                    pages[3].gameObject.SetActive(false);
                    Cursor.lockState = CursorLockMode.Locked;
                    //player can move again
                    player.LockMovementAndRotation(false);
                    break;
            }
        }
}
