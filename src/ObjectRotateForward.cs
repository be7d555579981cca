/*
 * Spins the object about its local forward axis at rotateSpeed degrees per second.
 */
using UnityEngine;

public class ObjectRotateForward : MonoBehaviour
{
    public float rotateSpeed = 30f;

    void Update()
    {
        transform.Rotate(Vector3.forward, rotateSpeed * Time.deltaTime);
    }
}
