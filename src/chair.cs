/*
 * Alternates between waiting moveDelay seconds and rolling along x to a random target between
 * -0.25 and 2.25, playing its AudioSource at the start of each roll.
 */
using UnityEngine;

public class chair : MonoBehaviour {
    /*** Variables ***/
        public float moveDelay;
        public float rollSpeed;
        AudioSource audioS;

        float targetX;
        float velX;

        float moveTimer;

    /*** Built-ins ***/
        void Start() {
            moveTimer = 0f;
            audioS = transform.GetComponent<AudioSource>();
        }
        
        void Update() {
            if (moveTimer < moveDelay) {
                Chill();
            } else {
                Roll();
            }
        }
    /*** User-defined ***/
        void Chill() {
            moveTimer += Time.deltaTime;
            if (moveTimer >= moveDelay) {
                //occasionally moves
                targetX = Random.Range(-0.25f, 2.25f);
                // velX is the signed distance at the start, so speed scales with it: from x 0.5 to
                // 2.0 it is 1.5, and with rollSpeed 2 the chair moves 3 units per second.
                velX = targetX - transform.position.x;

                audioS.Play();
            }
        }

        void Roll() {
            //rolls to the target, and stops once a step has carried it past
            if (Mathf.Abs(targetX - transform.position.x) > 0.05f && (targetX - transform.position.x) * velX > 0) {
                transform.position += Vector3.right * velX * Time.deltaTime * rollSpeed;
            } else {
                moveTimer = 0f;
            }
        }
}
