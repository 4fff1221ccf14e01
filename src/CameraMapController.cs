/*
 * Keeps this transform 300 units above the target, after movement.
 */
using UnityEngine;

public class CameraMapController : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        transform.position = target.position + 300.0f * Vector3.up;
    }
}
