// Stand-in for the Unity engine API: Rigidbody, ForceMode, RigidbodyConstraints.
using System;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag = 0, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		Vector3 accel, deltaV, angularAccel, angularDeltaV;
		bool sleeping;

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			sleeping = false;
			switch (mode)
			{
				case ForceMode.Force: accel += force / mass; break;
				case ForceMode.Acceleration: accel += force; break;
				case ForceMode.Impulse: deltaV += force / mass; break;
				default: deltaV += force; break;
			}
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			AddForce(transform.rotation * force, mode);
		}

		// The inertia is taken as the mass about every axis
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			sleeping = false;
			switch (mode)
			{
				case ForceMode.Force: angularAccel += torque / mass; break;
				case ForceMode.Acceleration: angularAccel += torque; break;
				case ForceMode.Impulse: angularDeltaV += torque / mass; break;
				default: angularDeltaV += torque; break;
			}
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
		{
			Vector3 dir = transform.position - explosionPosition;
			float dist = dir.magnitude;
			if (explosionRadius > 0 && dist > explosionRadius)
				return;
			explosionPosition.y -= upwardsModifier;
			dir = (transform.position - explosionPosition).normalized;
			if (dir == Vector3.zero)
				dir = Vector3.up;
			float f = explosionRadius > 0 ? explosionForce * (1 - dist / explosionRadius) : explosionForce;
			AddForce(dir * f, mode);
		}

		public void Sleep()
		{
			velocity = angularVelocity = Vector3.zero;
			accel = deltaV = angularAccel = angularDeltaV = Vector3.zero;
			sleeping = true;
		}

		internal void Step(float dt)
		{
			if (isKinematic)
			{
				accel = deltaV = angularAccel = angularDeltaV = Vector3.zero;
				return;
			}
			// Sleep stops a body until something gives it velocity again. Apart from that, this
			// stub never puts a body to sleep, unlike Unity, which sleeps a body on its own once
			// its energy falls below sleepThreshold.
			if (sleeping && velocity == Vector3.zero && angularVelocity == Vector3.zero)
				return;
			sleeping = false;
			velocity += accel * dt + deltaV;
			if (useGravity)
				velocity += Physics.gravity * dt;
			velocity *= Math.Max(0, 1 - drag * dt);
			angularVelocity += angularAccel * dt + angularDeltaV;
			angularVelocity *= Math.Max(0, 1 - angularDrag * dt);
			// Angular speed is capped at a fixed 7 rad/s. Unity caps it at maxAngularVelocity,
			// which defaults to 7 but can be changed.
			if (angularVelocity.magnitude > 7)
				angularVelocity = angularVelocity.normalized * 7;
			accel = deltaV = angularAccel = angularDeltaV = Vector3.zero;
			Freeze(ref velocity, RigidbodyConstraints.FreezePositionX);
			Freeze(ref angularVelocity, RigidbodyConstraints.FreezeRotationX);
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0)
				transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}

		void Freeze(ref Vector3 v, RigidbodyConstraints x)
		{
			for (int i = 0; i < 3; i++)
				if ((constraints & (RigidbodyConstraints)((int)x << i)) != 0)
					v[i] = 0;
		}
	}
}
