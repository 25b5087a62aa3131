/*
 * On start, gives the skinned mesh a random material from skins.
 */
using UnityEngine;

public class clothes : MonoBehaviour {
    public Material[] skins;
    void Start() {
        transform.GetComponent<SkinnedMeshRenderer>().material = skins[Random.Range(0, skins.Length)];
    }

    void Update() {

    }
}
