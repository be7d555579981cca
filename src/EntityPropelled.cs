/*
 * Controls the smoke particle systems under children named Smoke: they stop when the entity is
 * killed or deactivated and restart on activation. Until Awake has run, smoke is null and every
 * handler returns.
 */
using UnityEngine;

public class EntityPropelled : MonoBehaviour
{
	private Transform[] propeller = null;
	private Transform[] smoke = null;

	void Awake ()
	{
		smoke = Utils.FindTransforms(transform, "Smoke");
		propeller = Utils.FindTransforms(transform, "Propeller");
	}

	void OnKilled (BuildScene.Entity entity)
	{
		if (smoke == null)
			return;
		for (int i = 0; i < smoke.Length; ++i)
			smoke[i].GetComponent<ParticleSystemFreeze>().GetComponent<ParticleSystem>().Stop();
	}

	void ActivateEntity (BuildScene.Entity entity)
	{
		if (smoke == null)
			return;
		for (int i = 0; i < smoke.Length; ++i)
		{
			smoke[i].GetComponent<ParticleSystemFreeze>().Perform(entity.running);
			// Clear before Play drops particles left over from the previous activation.
			smoke[i].GetComponent<ParticleSystem>().Clear();
            smoke[i].GetComponent<ParticleSystem>().Play();
		}
	}

	void DeactivateEntity (BuildScene.Entity entity)
	{
		if (smoke == null)
			return;
		for (int i = 0; i < smoke.Length; ++i)
			smoke[i].GetComponent<ParticleSystem>().Stop();
	}
}
