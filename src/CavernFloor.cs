/*
 * Any collider entering this trigger sends the "player"-tagged object to (0, 0, -22.2) with zero
 * rotation.
 */
using UnityEngine;

public class CavernFloor : MonoBehaviour {

    void Start() {

    }

    void Update() {

    }

    void OnTriggerEnter(Collider other) {
        GameObject.FindWithTag("player").transform.position = new Vector3(0f, 0f, -22.2f);
        GameObject.FindWithTag("player").transform.eulerAngles = Vector3.zero;
    }
}
