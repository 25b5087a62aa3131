using UnityEngine;

/// <summary>
/// Switches between bird and cow looks, but only on the one bird picked by Binoculars.
/// </summary>
public class Bird : MonoBehaviour {

    /*** Variables ***/
        public Mesh cow;
        public Material cowMat;
        public Mesh bird;
        public Material birdMat;

        bool glitched;
        enum GlitchState{CHILLIN, GLITCHIN};
        GlitchState glitchState;
        float glitchTimer;
        float totalDuration = 2f;
    /*** Built-ins ***/
        void Start() {

        }
        
        void Update() {
            if (glitched) {
                switch(glitchState) {
                    case GlitchState.CHILLIN:
                        WaitForGlitch();
                        break;
                    case GlitchState.GLITCHIN:
                        Glitch();
                        break;
                }
            }
        }

    /*** Cross-class ***/
        //only called by "Binoculars" class, which chooses a random bird
        public void GlitchOut() {
            glitched  = true;
        }

    /*** User-defined ***/
        void WaitForGlitch() {
            //some chance to glitch
            if (Random.Range(0f, 1f) < 0.5f * Time.deltaTime) {
                //changes mesh, material, and size to fit cow
                //also starts timer to switch back
                glitchState = GlitchState.GLITCHIN;
                transform.GetComponent<MeshFilter>().mesh = cow;
                transform.GetComponent<MeshRenderer>().material = cowMat;
                // The cow uses scale 1 while the bird is restored to 4.5, so bird prefabs must use
                // that scale.
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        void Glitch() {
            //counts the duration glitch state is available
            glitchTimer += Time.deltaTime;
            //glitches for a pre-specified amount of time
            if (glitchTimer > totalDuration) {
                //goes back to initial appearance
                transform.GetComponent<MeshFilter>().mesh = bird;
                transform.GetComponent<MeshRenderer>().material = birdMat;
                transform.localScale = new Vector3(4.5f, 4.5f, 4.5f);

                //rests the timer
                glitchTimer = 0f;
                glitchState = GlitchState.CHILLIN;
            }
        }
}
