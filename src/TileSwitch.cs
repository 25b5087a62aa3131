using UnityEngine;

public class TileSwitch : MonoBehaviour {
	public Transform scrollTransform;
	private OlderScroll scroll;

	// Use this for initialization
	void Start () {
		scroll = scrollTransform.GetComponent<OlderScroll>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Any collider sets this off. Hiding the tile and disabling its collider makes it a one-time
	/// switch.
	/// </summary>
	private void OnTriggerEnter(Collider other) {
		scroll.ShowScroll();
		transform.GetComponent<MeshRenderer>().enabled = false;
		transform.GetComponent<BoxCollider>().enabled = false;
	}
}
