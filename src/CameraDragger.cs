/*
 * Keeps a static reference to the last instance to wake and shifts this object's local x against a
 * supplied velocity.
 */
using UnityEngine;

public class CameraDragger : MonoBehaviour
{

    private Transform myTransform;

    public static CameraDragger Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        myTransform = gameObject.GetComponent<Transform>();

    }

    public void MoveObject(float velocity)
    {
        Vector3 itemPos = myTransform.localPosition;
        // MoveObject relies on myTransform, which is set only in Start. A positive velocity moves
        // toward negative x, so x 5 with velocity 0.5 becomes 4.5.
        float newX = itemPos.x - velocity;

        myTransform.localPosition = new Vector3(newX, itemPos.y, itemPos.z);
    }
}
