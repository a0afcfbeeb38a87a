// Stand-in for the Unity engine (not the real UnityEngine): plain physics. Rigidbodies integrate their
// forces with drag; sphere colliders send OnTriggerEnter once when they start to overlap; rays hit nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionY = 4, FreezeRotationX = 16, FreezeRotationZ = 64 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag, angularDrag = 0.05f, mass = 1, maxAngularVelocity = 7;
		public RigidbodyConstraints constraints;
		Vector3 acceleration, angularAcceleration;

		static Vector3 Rate(Vector3 v, ForceMode mode, float mass, out bool instant)
		{
			instant = mode == ForceMode.Impulse || mode == ForceMode.VelocityChange;
			return mode == ForceMode.Force || mode == ForceMode.Impulse ? v / mass : v;
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			bool instant;
			Vector3 a = Rate(force, mode, mass, out instant);
			if (instant) velocity += a; else acceleration += a;
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			bool instant;
			Vector3 a = Rate(torque, mode, mass, out instant);
			if (instant) angularVelocity += a; else angularAcceleration += a;
		}

		internal void Step(float dt)
		{
			// No gravity is added, unlike Unity, where a Rigidbody falls under gravity by default.
			velocity = (velocity + acceleration * dt) * Math.Max(0, 1 - drag * dt);
			angularVelocity = (angularVelocity + angularAcceleration * dt) * Math.Max(0, 1 - angularDrag * dt);
			acceleration = angularAcceleration = Vector3.zero;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0;
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// Only the x and z scale of this transform count, unlike Unity, which uses the largest
		/// axis of the world scale.
		/// </summary>
		internal float WorldRadius { get { return radius * Math.Max(transform.localScale.x, transform.localScale.z); } }
	}

	public class Collision { }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		static HashSet<Tuple<SphereCollider, SphereCollider>> touching = new HashSet<Tuple<SphereCollider, SphereCollider>>();

		/// <summary>There is no ground to hit in this stand-in.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) body.Step(dt);
			SphereCollider[] spheres = Object.FindObjectsOfType<SphereCollider>().Where(s => s.enabled).ToArray();
			HashSet<Tuple<SphereCollider, SphereCollider>> now = new HashSet<Tuple<SphereCollider, SphereCollider>>();
			for (int i = 0; i < spheres.Length; i++)
				for (int j = i + 1; j < spheres.Length; j++)
				{
					SphereCollider a = spheres[i], b = spheres[j];
					// No Rigidbody is needed for a trigger pair here, unlike Unity, which sends
					// OnTriggerEnter only when at least one of the two has a Rigidbody.
					if (!a.isTrigger && !b.isTrigger) continue;
					if (Vector3.Distance(a.transform.position, b.transform.position) > a.WorldRadius + b.WorldRadius) continue;
					Tuple<SphereCollider, SphereCollider> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (touching.Contains(pair)) continue;
					Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
					Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
				}
			touching = now;
		}
	}
}
