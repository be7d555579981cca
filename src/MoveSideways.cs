/*
 * After each collision, turns the object back from its rotation at impact to its starting rotation
 * over three seconds; each new hit restarts the timer.
 */
using UnityEngine;

public class MoveSideways : MonoBehaviour
{

    Quaternion origRotation;
    Quaternion collisionRotation;
    float time;

    void Start()
    {
        origRotation = transform.rotation;
    }

    void Update()
    {
        if (time > 0)
        {
            transform.rotation = Quaternion.Slerp(collisionRotation, origRotation, 1 - time / 3f);
            time -= Time.deltaTime;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        time = 3;
        collisionRotation = transform.rotation;
    }

}
