// Stand-in for the Unity engine, not Unity's code: the components that this game's scripts use.
// Nothing is drawn or played; sound and animation print one line of what they would do.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A child keeps its offset from the parent; the parent's rotation is not applied to it.</summary>
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 localPosition;
		Vector3 forward = new Vector3(0f, 0f, 1f);

		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				bool wasActive = gameObject.activeInHierarchy;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				if (gameObject.activeInHierarchy != wasActive) gameObject.HierarchyChanged(!wasActive);
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform GetChild(int index) => children[index];

		/// <summary>Turns the forward (+Z) axis toward the point, keeping the world's up.</summary>
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.magnitude > 0f) forward = direction.normalized;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			Vector3 right = Cross(new Vector3(0f, 1f, 0f), forward).normalized;
			if (right.magnitude == 0f) right = new Vector3(1f, 0f, 0f);
			Vector3 up = Cross(forward, right);
			return right * direction.x + up * direction.y + forward * direction.z;
		}

		static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public class RectTransform : Transform
	{
	}

	public class Camera : Behaviour
	{
	}

	/// <summary>Engine.RunFrame moves a non-kinematic body's object by its velocity.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public class MeshRenderer : Component
	{
	}

	public class Animation : Behaviour
	{
		public void Play() => Console.WriteLine($"{name}: animation plays");

		public void Play(string animation) => Console.WriteLine($"{name}: animation {animation} plays");

		public void Stop() => Console.WriteLine($"{name}: animation stops");
	}

	public class Animator : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		public void Play() => Console.WriteLine($"{name}: plays at volume {volume:0.##}");

		public void Pause() => Console.WriteLine($"{name}: pauses");

		public void UnPause() => Console.WriteLine($"{name}: resumes");

		public void Stop() => Console.WriteLine($"{name}: stops");
	}

	public class Sprite : Object
	{
	}

	public class HideInInspector : Attribute
	{
	}
}
