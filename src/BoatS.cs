/*
 * Each frame sets the object's rotation to x = -90 with the yaw of the "Camera" child under the
 * "player"-tagged object.
 */
using UnityEngine;

public class BoatS : MonoBehaviour {
    private Transform player;
    private Transform myCamera;
    private Vector3 offsetFromPlayer;
    private Animator anim8r;

    /*** Built-ins ***/
        void Start() {
            player = GameObject.FindWithTag("player").transform;
            myCamera = player.Find("Camera").transform;
           
        }

        void Update() {
            transform.eulerAngles = new Vector3(-90, myCamera.eulerAngles.y, 0);
            
        }
}
