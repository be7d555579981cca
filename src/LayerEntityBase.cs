/*
 * Stores the entity passed to ActivateEntity and forwards RemoveFromScene to it.
 */
using UnityEngine;

public class LayerEntityBase : MonoBehaviour
{
    BuildScene.Entity entity;

    void ActivateEntity(BuildScene.Entity entity)
    {
        this.entity = entity;
    }

    public void RemoveFromScene(GameObject broadcaster)
    {
        entity.RemoveFromScene();
    }
}
