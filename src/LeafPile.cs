using UnityEngine;

public class LeafPile : MonoBehaviour
{
    public float shrinkRate;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool Shrink()
    {
        // Per-frame factor with frame-rate compensation: at 60 fps (deltaTime about 0.0167) the
        // multiplier is 1. At 30 fps it is about 0.51, so the shrink is stronger. Values above 1
        // are capped.
        transform.localScale *= shrinkRate * Mathf.Min(1f, 0.017f/ Time.deltaTime) ;

        // Returns true on the call that destroys the pile, so callers can stop shrinking it.
        if(transform.localScale.x < 0.05)
        {
            Destroy(transform.gameObject);
            return true;

            
        }


        return false;
    }
}
