using UnityEngine;
using UnityEngine.UI;

public class Vacuum : MonoBehaviour {

	/// <summary>
	/// FUNCTIONAL sucks leaves, COW pulls a cow in each frame, GLITCHED does nothing further.
	/// </summary>
	enum VacState{
		FUNCTIONAL, COW, GLITCHED
	}

	GameObject[] leafPiles;
	GameObject[] cows;

	public float rayLength;
	public float buttonRadius;
	public float range;

	float fillPercent;
	float fillIncrement;

	Transform targetCow;
	public float cowSpeed;	// speed at which cows are devoured
	public float shrinkRate;

	public Text fillText;

	VacState myState;

    

	// Use this for initialization
	void Start () {
		// Counted once at start. For example, 4 piles means each finished pile adds 25%.
		fillIncrement = 100.0f/GameObject.FindGameObjectsWithTag("leaf_pile").Length;
		cows = GameObject.FindGameObjectsWithTag("cow");
	}
	
	// Update is called once per frame
	void Update () {
		switch (myState){
			case VacState.FUNCTIONAL:
				if (Input.GetMouseButton(0)){
					// Piles are looked up again on every press because finished ones may no longer
					// be in the scene.
					leafPiles = GameObject.FindGameObjectsWithTag("leaf_pile");
					Transform foundPile = FindLeafPile();
					if (foundPile != null){
						ShrinkPile(foundPile);
					}
				}
				
				break;
			case VacState.COW:
				PullCow();

				break;

			case VacState.GLITCHED:
				break;
		}
	}

	Transform FindLeafPile(){
		Vector3  rel_center 	= Vector3.forward * rayLength;
		Vector3 player_ray 		= Quaternion.Euler(Camera.main.transform.eulerAngles) * rel_center;
		Vector3 player_pos      = Camera.main.transform.position;

		int i = 0;
		float r = range;
		float d = 0f;
		while (rayLength*i <= r){
			// At each sample point, piles are checked before cows, and a pile hit returns at once.
			foreach(GameObject leaf_pile in leafPiles){
				d = (leaf_pile.transform.position - (player_pos + player_ray*i)).magnitude;
				if (d <= buttonRadius){
					return leaf_pile.transform;
				}
			}	
			foreach(GameObject c in cows){
				d = (c.transform.position - (player_pos + player_ray*i)).magnitude;
				// A cow hit does not stop the scan. A later cow in range replaces targetCow, and a
				// later pile can still be returned.
				if (d <= buttonRadius){		// found a cow
					myState = VacState.COW;
					targetCow = c.transform;
					PullCow();
				}
			}
			i++;
		}
		return null;
	}

	void ShrinkPile(Transform leaf_pile){
		print("shrinking pile");
		// Capacity rises only when Shrink returns true. Otherwise the pile's particles are aimed
		// at the vacuum and started if stopped.
		if (leaf_pile.GetComponent<LeafPile>().Shrink()){	// down to the nuts and bolts - increment the vac capacity as necessary
			FillVac();
		}
		else{
			Transform particles = leaf_pile.Find("Leaf_Particles");
			particles.LookAt(transform.position);
			if (particles.GetComponent<ParticleSystem>().isStopped){
				particles.GetComponent<ParticleSystem>().Play();
			}
		}
	}

	void FillVac(){
		fillPercent += fillIncrement;
		// Rounded for display only, so 3 piles show 33%, 67%, 100%.
		fillText.GetComponent<Text>().text = "Capacity: "+ Mathf.Round(fillPercent) + "%";
	}

	void PullCow(){
		targetCow.LookAt(transform.position);
		targetCow.Translate(Vector3.forward * Time.deltaTime * cowSpeed);
		// shrinkRate is the factor per 0.017 seconds, raised to the frame's share of that, so the
		// cow shrinks at the same speed at any frame rate.
		targetCow.localScale *= Mathf.Pow(shrinkRate, Time.deltaTime/0.017f);		// local scale should shrink according to time passed as well
		
		// sqrMagnitude below 1 means the cow is within 1 unit of the vacuum.
		if ((targetCow.position-this.transform.position).sqrMagnitude < 1f){		// arbitrary magnitude, should be close to collider size
			Destroy(targetCow.gameObject);

			fillText.GetComponent<Text>().text = "Capacity: Moo";
			// GLITCHED ends the vacuum's Update work for good.
			myState = VacState.GLITCHED;
			transform.Find("Milk").GetComponent<ParticleSystem>().Play();
			GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
		}
	}

}
