using UnityEngine;

public class texture_scroll : MonoBehaviour {
	public float dyScroll;		// rate of y offset change
	public float dxScroll;		// rate of x offset change

	public int matIndex;		// Index of material we should scroll

	MeshRenderer rend;

	// Use this for initialization
	void Start () {
		rend = transform.GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		Scroll();
	}

	void Scroll(){
		// Reading materials gives this renderer its own copies, so other objects sharing the
		// material don't scroll. The offset is scaled by deltaTime, so speed is per second.
		rend.materials[matIndex].mainTextureOffset += new Vector2(dxScroll*Time.deltaTime, dyScroll*Time.deltaTime);
	}
}
