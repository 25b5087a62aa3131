/*
 * Picks a random hair prefab and a random material at start, then attaches the hair to a nested
 * child.
 */
using UnityEngine;

public class hair : MonoBehaviour
{
    public Transform[] hairPrefabs;
    public Material[] hairMats;
    public Vector3 hairOffset;
    // Start is called before the first frame update
    void Start()
    {
        // The int form of Random.Range excludes its max, so every index can be picked; both arrays
        // need at least one entry.
        Transform thisHair = Instantiate(hairPrefabs[Random.Range(0,hairPrefabs.Length)],transform.position + hairOffset,transform.rotation );
        thisHair.GetComponent<MeshRenderer>().material = hairMats[Random.Range(0, hairMats.Length)];
        thisHair.parent = transform.GetChild(0).GetChild(0).GetChild(0).transform;
    }
}
