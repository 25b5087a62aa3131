/*
 * Counts arches reported through AdditionalArch and, once maxArches (2) is reached, fires the
 * "open_sesame" animator trigger on that call and every later one.
 */
using UnityEngine;

public class CaveDoor : MonoBehaviour {
    public int archCounter;
    int maxArches = 2;

    void Start() {

    }

    public void AdditionalArch() {
        archCounter++;
        if (archCounter >= maxArches) {
            OpenDoor();
        }
    }

    void OpenDoor() {
        print("acknowledged");
        transform.GetComponent<Animator>().SetTrigger("open_sesame");
    }
}
