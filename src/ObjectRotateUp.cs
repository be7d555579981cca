/*
 * Spins the object about its up axis, through the Rigidbody in FixedUpdate when one exists and
 * otherwise through the Transform in Update.
 */
using UnityEngine;

public class ObjectRotateUp : MonoBehaviour
{
    public float rotateSpeed = 30f;
    private Rigidbody rb;
    private Quaternion rotationStep;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            // A fixed angle per physics step: rotateSpeed 30 gives 0.75 degrees per step.
            rotationStep = Quaternion.AngleAxis(rotateSpeed*0.025f, Vector3.up);
        }
    }
    void FixedUpdate()
    {
        if (rb != null)
            rb.rotation *= rotationStep;
    }

    void Update()
    {
        if (rb == null)
        {
            transform.Rotate(Vector3.up, rotateSpeed * Time.deltaTime,Space.Self);
        }
    }
}
