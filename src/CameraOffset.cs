/*
 * Every LateUpdate, overwrites the main camera's view matrix with this transform's world-to-local
 * matrix, shifted and z-flipped.
 */
using UnityEngine;
 
public class CameraOffset : MonoBehaviour {
 
	public Vector3 offset = new Vector3(0, 1, 0);
 
	void LateUpdate()
	{
		Vector3 newOffset = new Vector3(-offset.x, -offset.y, offset.z);

        Matrix4x4 mat = Matrix4x4.TRS(newOffset, Quaternion.identity, new Vector3(1, 1, -1));

        Camera.main.worldToCameraMatrix = mat * transform.worldToLocalMatrix;
	}
}
