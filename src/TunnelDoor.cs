using UnityEngine;

public class TunnelDoor : MonoBehaviour {
    public int goldCounter;
    /// <summary>
    /// The door opens once this many gold bars have been added.
    /// </summary>
    public int maxGold;

    public void AddGold() {
        goldCounter++;
        if (goldCounter >= maxGold) {
            OpenDoor();
        }
    }

    void OpenDoor() {
        transform.GetComponent<Animator>().SetTrigger("open_sesame");
    }
}
