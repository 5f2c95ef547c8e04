/*
 * Every LateUpdate, in the editor as well as in play, sets the left and right angles from the
 * screen aspect ratio. It then replaces the camera's projection with an off-center perspective
 * matrix built from four separate half-angles, so the view can reach further above the centre than
 * below it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraBehaviour : MonoBehaviour
{

    public float FieldOfViewLeft = 30;
    public float FieldOfViewRight = 30;
    public float FieldOfViewTop = 27;
    public float FieldOfViewBottom = 18;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {



        var aspectRatio = (float)Screen.width / Screen.height;

        // A 16:9 screen gives about 17.8 degrees on each side. This overwrites any value set in
        // the inspector.
        FieldOfViewLeft = aspectRatio * 10;
        FieldOfViewRight = FieldOfViewLeft;

        var cam = camera;

        var matrix = PerspectiveOffCenter(FieldOfViewLeft, FieldOfViewRight, FieldOfViewBottom, FieldOfViewTop, cam.nearClipPlane, cam.farClipPlane);
        cam.projectionMatrix = matrix;
	}

    static Matrix4x4 PerspectiveOffCenter(float fovLeft, float fovRight, float fovBottom, float fovTop, float near, float far)
    {
        // The tangents give each frustum edge at unit distance. Left and bottom are negated so
        // that l < 0 < r and b < 0 < t; with top 27 and bottom 18, d is about 0.22, which skews
        // the view upward.
        float l = -Mathf.Tan(fovLeft * Mathf.PI / 180);
        float r = Mathf.Tan(fovRight * Mathf.PI / 180);
        float t = Mathf.Tan(fovTop * Mathf.PI / 180);
        float b = -Mathf.Tan(fovBottom * Mathf.PI / 180);

        float x = 2.0F / (r - l);
        float y = 2.0F / (t - b);
        float c = (r + l) / (r - l);
        float d = (t + b) / (t - b);
        float a = -(far + near) / (far - near);
        float e = -(2 * far * near) / (far - near);
        float f = -1.0f;

        Matrix4x4 matrix = new Matrix4x4();
        matrix[0, 0] = x; matrix[0, 1] = 0; matrix[0, 2] = c; matrix[0, 3] = 0;
        matrix[1, 0] = 0; matrix[1, 1] = y; matrix[1, 2] = d; matrix[1, 3] = 0;
        matrix[2, 0] = 0; matrix[2, 1] = 0; matrix[2, 2] = a; matrix[2, 3] = e;
        matrix[3, 0] = 0; matrix[3, 1] = 0; matrix[3, 2] = f; matrix[3, 3] = 0;

        return matrix;
    }
}
