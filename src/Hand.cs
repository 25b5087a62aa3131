/*
 * Tracks whether this hand holds an apple, and shows its mesh only while it does.
 */
using UnityEngine;

public class Hand : MonoBehaviour
{
    private enum AppleState
    {
        NO_APPLE,
        PICK_APPLE,
        HAS_APPLE
    };

    public bool hasApple;

    private AppleState myState;

    private MeshRenderer mesh;

    // Start is called before the first frame update
    void Start()
    {
        mesh = transform.GetComponent<MeshRenderer>();
        mesh.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // PickApple shows the mesh at once, but hasApple lags behind. The next Update moves
        // PICK_APPLE to HAS_APPLE, and the Update after that sets hasApple true.
        if(myState == AppleState.PICK_APPLE)
        {
            myState = AppleState.HAS_APPLE;
        }   
        else if (myState == AppleState.HAS_APPLE)
        {
            hasApple = true;
        }
    }

    /// <summary>
    /// mesh is assigned in Start, so PickApple and DropApple need Start to have run.
    /// </summary>
    public void PickApple()
    {
        myState = AppleState.PICK_APPLE;
        mesh.enabled = true;
    }

    public void DropApple()
    {
        myState = AppleState.NO_APPLE;
        hasApple = false;
        mesh.enabled = false;
    }
}
