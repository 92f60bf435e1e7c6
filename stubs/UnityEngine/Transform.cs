// Stand-in for the Unity engine's Transform: position, rotation and scale through the parents, and the child list.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPositionValue = Vector3.zero;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = Vector3.one;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
		public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotationValue = Quaternion.Euler(value); } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				SetParentKeepLocal(value);
				rotation = r;
				position = p;
				Vector3 ps = parentTransform != null ? parentTransform.lossyScale : Vector3.one;
				localScaleValue = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		internal void SetParentKeepLocal(Transform value)
		{
			if (ReferenceEquals(value, null) || value.isDestroyed) value = null;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPositionValue, localRotationValue, localScaleValue);
				return parentTransform != null ? parentTransform.localToWorldMatrix * local : local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return parentTransform != null ? parentTransform.TransformPoint(localPositionValue) : localPositionValue; }
			set { localPositionValue = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return parentTransform != null ? parentTransform.rotation * localRotationValue : localRotationValue; }
			set { localRotationValue = parentTransform != null ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>
		/// Multiplies scales axis by axis and ignores rotations; Unity derives it from the world
		/// matrix, so a child turned 90 degrees about z under a parent scaled (2, 1, 1) reads (1,
		/// 2, 1) there but (2, 1, 1) here.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScaleValue;
				return parentTransform != null ? Vector3.Scale(parentTransform.lossyScale, s) : s;
			}
		}

		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.World ? translation : TransformDirection(translation));
		}

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotationValue = localRotationValue * q;
			else rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, worldUp);
		}

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		/// <summary>
		/// A bad index throws the list's ArgumentOutOfRangeException here; Unity throws a
		/// UnityException.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform child in current.children)
					if (child.gameObject.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) { return Find(name); }

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.parentTransform)
				if (t == parent) return true;
			return false;
		}

		/// <summary>
		/// Walks a copy taken when the loop starts, so reparenting children inside the loop skips
		/// none; Unity's enumerator reads the live child list by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
