/*
 * Each physics step moves the camera a speed·dt fraction of its remaining x/y distance to
 * targetPos, so it slows as it nears the target.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public float speed;
    public Vector3 targetPos;

    private void FixedUpdate()
    {
        Vector2 v1 = targetPos - transform.position;
        float magnitude = v1.magnitude;
        transform.position += (Vector3)v1.normalized * magnitude * speed * Time.fixedDeltaTime;
    }
}
