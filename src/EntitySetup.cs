/*
 * Base component whose subclasses write initial state into a BuildScene entity.
 */
using UnityEngine;

public abstract class EntitySetup : MonoBehaviour
{
	public abstract void Setup(BuildScene.Entity entity);
}
