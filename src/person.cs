using UnityEngine;

/// <summary>
/// Passes inspector flags to the Animator so one controller serves several roles.
/// </summary>
public class person : MonoBehaviour
{

    public bool isTalker;
    public bool isConcierge;
    public bool isPlayer;
    public bool isTyper; // for persistent anims

    // Use this for initialization
    void Start()
    {
        var anim = transform.GetComponent<Animator>();
        anim.SetBool("isTalker", isTalker);
        anim.SetBool("isConcierge", isConcierge);
        anim.SetBool("isPlayer", isPlayer);
        anim.SetBool("isTyper", isTyper);
        // A random offset from 0 to 2 keeps animations of several people out of step.
        anim.SetFloat("offset", Random.Range(0.0f, 2.0f));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
