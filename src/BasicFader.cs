/*
 * Drives a full-screen black Image through three phases: fade from opaque to clear, hold for
 * holdTime seconds, then either destroy itself or fade back to opaque and load the "Warning"
 * scene. The cursor stays locked during the fade-in and is released once it ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BasicFader : MonoBehaviour {
    /*** Variables ***/
        public float fadeTime;
        public float holdTime;
        float alpha;
        float fadePerSec;
        float holdTimer;
        enum FadeStates{START, MIDDLE, END}
        FadeStates fad;
        Image cover;
        public bool fadeInOnly;

    /*** Built-ins ***/
        void Start() {
            Cursor.lockState = CursorLockMode.Locked;
            fad = FadeStates.START;
            alpha = 1f;
            // Alpha changes by 1/fadeTime per second, so each fade lasts about fadeTime seconds;
            // fadeTime 2 gives 0.5 per second.
            fadePerSec = 1 / fadeTime;
            holdTimer = 0f;

            cover = transform.GetComponent<Image>();
        }
        
        void Update() {
            /* 
                - first we fade in, letting away
                - then we hold, so we can see the scene for a while
                - then we fade out so we can quickly move onto the next scene
            
            */
            if (fad == FadeStates.START) {
                FadeIn();
            } else if (fad == FadeStates.MIDDLE) {
                Hold();
            } else if (fad == FadeStates.END) {
                FadeOut();
            }
        }
    /*** User-defined ***/
        void FadeIn() {
            // Alpha can step below zero on the last frame; the else branch clamps it to 0 on the
            // next frame before moving to MIDDLE.
            if (alpha > 0) {
                alpha -= fadePerSec * Time.deltaTime;
            } else {
                alpha = 0;
                fad = FadeStates.MIDDLE;

                Cursor.lockState = CursorLockMode.None;
            }

            cover.color = new Color(0f, 0f, 0f, alpha);
        }

        void FadeOut() {
            if (alpha < 1f) {
                alpha += fadePerSec * Time.deltaTime;
            } else {
                alpha = 1f;
                //load next scene
                SceneManager.LoadScene("Warning");
            }
            cover.color = new Color(0f, 0f, 0f, alpha);
        }

        void Hold() {
            if (holdTimer < holdTime) {
                holdTimer += Time.deltaTime;
            } else {
                // With fadeInOnly the cover is destroyed after the hold, so the scene stays
                // visible and no scene is loaded.
                if (fadeInOnly) {
                    Destroy(transform.gameObject);
                } else {
                    fad = FadeStates.END;
                }
            }
        }
}
