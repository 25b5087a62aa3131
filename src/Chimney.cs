using UnityEngine;

/// <summary>
/// Thickens fog on the first entry into the trigger and reports the glitch once.
/// </summary>
public class Chimney : MonoBehaviour {

    bool glitched;
    
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        
    }

    void OnTriggerEnter(Collider player) {
        if (!glitched) {
            GameObject.FindWithTag("outro").GetComponent<OutroUI>().NotifyBugFound();
            glitched = true;
            // Fog stays at 0.75 for the rest of the scene.
            RenderSettings.fogDensity = 0.75f;
        }
    }
}
