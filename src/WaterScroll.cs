using UnityEngine;

public class WaterScroll : MonoBehaviour {
	public Vector2 scrollRate;	// dy/dt

	Material waterMat;

	// Use this for initialization
	void Start () {
		// material gives this renderer its own copy, so only this object's water scrolls.
		waterMat = transform.GetComponent<MeshRenderer>().material;
	}
	
	// Update is called once per frame
	void Update () {
		// Scrolling stops while PauseUI.paused is set.
		if (!PauseUI.paused){
		waterMat.mainTextureOffset += scrollRate*Time.deltaTime;
		}
	}   
}
