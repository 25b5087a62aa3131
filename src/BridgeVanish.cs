using UnityEngine;

/// <summary>
/// Hides the planks on the first trigger entry, reports it and stops player movement.
/// </summary>
public class BridgeVanish : MonoBehaviour {
    bool vanished;
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    void OnTriggerEnter(Collider other) {
        if (!vanished) {
            Vanish();
        }
    }

    void Vanish() {
        vanished = true;
        // Only the renderer is off, so any collider on the planks stays.
        transform.Find("Planks").GetComponent<MeshRenderer>().enabled = false;
        GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
        // Movement is locked with no unlock in this class.
        GameObject.FindWithTag("player").transform.GetComponent<FPSController>().LockMovement(true);
    }
}
