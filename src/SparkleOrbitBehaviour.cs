using UnityEngine;

public class SparkleOrbitBehaviour : MonoBehaviour
{

    public Transform Sparkles;
    public Vector3 OrbitSpeed;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Adds OrbitSpeed/60 degrees each frame with no frame time, so 90 gives 1.5 degrees per
        // frame and the spin rate follows the frame rate.
        Vector3 angles = Sparkles.transform.eulerAngles;
        angles.x += OrbitSpeed.x / 60;
        angles.y += OrbitSpeed.y / 60;
        angles.z += OrbitSpeed.z / 60;
        Sparkles.transform.eulerAngles = angles;
    }
}
