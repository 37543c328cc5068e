/*
 * Half a second after start, copies the target camera's field of view, projection matrix and clip
 * planes onto this object's Camera.
 */
using UnityEngine;
using System.Collections;

public class MatchCamera : MonoBehaviour
{

    public Camera targetCamera;

    // Use this for initialization
    IEnumerator Start ()
    {
		yield return new WaitForSeconds(0.5f);
        GetComponent<Camera>().fieldOfView = targetCamera.fieldOfView;
        GetComponent<Camera>().projectionMatrix = targetCamera.projectionMatrix;
        GetComponent<Camera>().nearClipPlane = targetCamera.nearClipPlane;
        GetComponent<Camera>().farClipPlane = targetCamera.farClipPlane;
    }
}
