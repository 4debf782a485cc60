// Stand-in for UnityEngine.Component, Behaviour, Transform and RectTransform (Unity engine, not available here): components of a GameObject, and its place in the hierarchy with positions computed for real.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal long stamp; // when it last became active, for Host.Find

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.tr; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return go.GetComponents<T>();
		}


	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 localPos;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;

		public Transform parent
		{
			get { return parentTr; }
			set { Engine.SetParent(this, value, true); }
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTr != null)
					t = t.parentTr;
				return t;
			}
		}

		public void SetParent(Transform p)
		{
			Engine.SetParent(this, p, true);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return Engine.GetChild(this, index);
		}

		// A direct child by name, or a "a/b" path below this one.
		public Transform Find(string n)
		{
			return Engine.FindChild(this, n);
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++)
				yield return children[i];
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 position
		{
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
			set { localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			// Scales multiply axis by axis, ignoring rotations between them; Unity derives
			// lossyScale from the whole world matrix, so the two differ for a rotated child of a
			// non-uniformly scaled parent.
			get { return parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		// From this transform's space to world space: scale, rotate, move, then the same for each parent.
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPos + localRot * Vector3.Scale(localScl, p);
			return parentTr == null ? q : parentTr.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentTr == null ? p : parentTr.InverseTransformPoint(p);
			q = Quaternion.Inverse(localRot) * (q - localPos);
			return new Vector3(Divide(q.x, localScl.x), Divide(q.y, localScl.y), Divide(q.z, localScl.z));
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public void Rotate(Vector3 eulers)
		{
			localRot = localRot * Quaternion.Euler(eulers);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(dir, Vector3.up);
		}
	}

	public sealed class RectTransform : Transform
	{
		Vector2 m_SizeDelta;
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		// The rectangle in its own space, around the pivot.
		public Rect rect
		{
			// The size is sizeDelta alone; Unity adds the span between the anchors to sizeDelta,
			// so the two agree only when the anchors coincide.
			get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
		}
	}
}
