/*
 * A component whose Start and Update are both empty, adding no behaviour.
 */
using UnityEngine;

public class CavernHelper : MonoBehaviour {

    void Start() {

    }

    void Update() {
        
    }
}
