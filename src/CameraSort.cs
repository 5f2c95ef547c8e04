/*
 * Sets the attached camera to sort transparent objects orthographically.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class CameraSort : MonoBehaviour
{
    void Awake()
    {
        camera.transparencySortMode = TransparencySortMode.Orthographic;
    }

}
