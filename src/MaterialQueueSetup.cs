/*
 * At start, adds queueId to the render queue of each child particle system's renderer material.
 */
using UnityEngine;

public class MaterialQueueSetup : MonoBehaviour
{
    public int queueId = 1000;
    void Start()
    {
        ParticleSystem[] emitters = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem emitter in emitters)
        {
            emitter.GetComponent<Renderer>().material.renderQueue += queueId;
        }
    }
}
