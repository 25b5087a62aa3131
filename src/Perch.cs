using UnityEngine;

/// <summary>
/// Marks any bird with a BirdS component that enters this trigger as perched.
/// </summary>
public class Perch : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider bird)
    {
        BirdS birdScr = bird.transform.GetComponent<BirdS>();

        // Colliders without BirdS, such as the player, are ignored.
        if(birdScr != null)
        {
            birdScr.onPerch = true;
            print("bird detected");
        }
    }

   
}
