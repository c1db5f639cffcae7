// Stand-in for the Unity engine's Transform and RectTransform: world pose, scale and the parent/child links.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// Position is kept in world space on each transform alone, and SetParent ignores
		/// worldPositionStays. So moving or turning a parent leaves its children in place, unlike
		/// Unity, where children follow their parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			if (!wasActive && gameObject.activeInHierarchy)
				Engine.wake(gameObject);
		}

		public Transform Find(string childName)
		{
			foreach (Transform child in children)
				if (!child.destroyed && child.name == childName)
					return child;
			return null;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		// The axis-aligned box of a unit square scaled and turned like this transform.
		internal Bounds bounds()
		{
			Vector3 half = localScale * 0.5f;
			Vector3 ax = rotation * new Vector3(half.x, 0, 0), ay = rotation * new Vector3(0, half.y, 0);
			Vector3 ext = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y), Mathf.Abs(half.z));
			return new Bounds(position, ext * 2);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin, anchorMax = Vector2.one, offsetMin, offsetMax, sizeDelta;
		public Rect rect { get { return new Rect(offsetMin.x, offsetMin.y, sizeDelta.x, sizeDelta.y); } }
	}
}
