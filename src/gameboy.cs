/*
 * When isGaming is set, spawns a device at a fixed nested child of this object and parents it
 * there so it follows that point.
 */
using UnityEngine;

public class gameboy : MonoBehaviour
{
    public bool isGaming;
    public Transform device;
    public Vector3 positionOffset;
    private void Start()
    {
        if (isGaming)
        {
            // The offset is rotated into the parent's frame and written back to the field.
            positionOffset = Quaternion.Euler(transform.parent.eulerAngles) * positionOffset;
            Transform parentPoint = transform.GetChild(0).GetChild(0).GetChild(2).GetChild(0).GetChild(0);
            Transform thisDevice = Instantiate(device, parentPoint.position + positionOffset, transform.rotation);
            thisDevice.parent = parentPoint;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
