/*
 * Each mouse press fires the "clean_up" animator trigger and spawns a copy of the "dust"-tagged
 * object above the player.
 */
using UnityEngine;

public class Broom : MonoBehaviour {
    Transform dust;
    Transform player;
    
    /*** Built-ins ***/
        void Start() {
            //loads in dust cloud
            dust = GameObject.FindWithTag("dust").transform;
            player = GameObject.FindWithTag("player").transform;
        }
        
        void Update() {
            if (Input.GetMouseButtonDown(0)) {
                transform.GetComponent<Animator>().SetTrigger("clean_up");
                Vector3 dustPos = player.position;
                // The copy keeps the player's x and z but always appears at height 10.
                dustPos.y = 10f;
                Instantiate(dust, dustPos, Quaternion.identity);
            }
        }
}
