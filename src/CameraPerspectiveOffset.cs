/*
 * Each LateUpdate, rebuilds the main camera's projection as an off-center frustum, so the
 * vanishing point moves by offset while the frustum's size stays the same.
 */
using UnityEngine;


/// <summary>
/// Runs in the editor too, so the shifted view shows while editing.
/// </summary>
[ExecuteInEditMode]
public class CameraPerspectiveOffset : MonoBehaviour {
    public Vector2 offset = new Vector2(0, 0);

    private void LateUpdate() {
        SetVanishingPoint(Camera.main, offset);
    }

    private void SetVanishingPoint(Camera cam, Vector2 perspectiveOffset) {
        Matrix4x4 m = cam.projectionMatrix;

        // The width/height of the view frustum at the near clip plane.
        float w = 2 * cam.nearClipPlane / m.m00;
        // For any frustum, symmetric or not, m00 is 2n/(r-l), so w comes back unchanged from a
        // matrix this script set last frame. Because left is rebuilt from -w/2, the offset never
        // piles up.
        float h = 2 * cam.nearClipPlane / m.m11;

        // Compute the minimum and maximum clip values.
        float left = -w / 2 - perspectiveOffset.x;
        float right = left + w;
        float bottom = -h / 2 - perspectiveOffset.y;
        float top = bottom + h;

        cam.projectionMatrix = PerspectiveOffCenter(left, right, bottom, top, cam.nearClipPlane, cam.farClipPlane);
    }

    /// <summary>
    /// Builds the standard OpenGL-style off-center perspective matrix, as glFrustum defines it.
    /// </summary>
    private Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far) {
        float x = (2.0f * near) / (right - left);
        float y = (2.0f * near) / (top - bottom);
        float a = (right + left) / (right - left);
        float b = (top + bottom) / (top - bottom);
        float c = -(far + near) / (far - near);
        float d = -(2.0f * far * near) / (far - near);
        float e = -1.0f;

        Matrix4x4 m;
        m = new Matrix4x4();

        m[0, 0] = x; m[0, 1] = 0; m[0, 2] = a; m[0, 3] = 0;
        m[1, 0] = 0; m[1, 1] = y; m[1, 2] = b; m[1, 3] = 0;
        m[2, 0] = 0; m[2, 1] = 0; m[2, 2] = c; m[2, 3] = d;
        m[3, 0] = 0; m[3, 1] = 0; m[3, 2] = e; m[3, 3] = 0;

        return m;
    }
}
