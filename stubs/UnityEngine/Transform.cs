// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform keep parent, children,
// position, rotation and scale; world values are composed through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal virtual void CopyFrom(Transform o)
		{
			localPos = o.localPos; localRot = o.localRot; localScl = o.localScl;
			parentTr = o.parentTr;
			if (parentTr != null) parentTr.children[parentTr.children.IndexOf(o)] = this;
			children.AddRange(o.children);
			foreach (Transform c in children) c.parentTr = this;
		}

		public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			if (parentTr != null) parentTr.children.Remove(this);
			parentTr = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			EngineLoop.Sync(gameObject);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
			set { localRot = parentTr == null ? value : parentTr.rotation.inverse * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localRot * Vector3.Scale(localScl, p) + localPos;
			return parentTr == null ? local : parentTr.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTr != null) p = parentTr.InverseTransformPoint(p);
			Vector3 v = localRot.inverse * (p - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// Anchors are not modelled: anchoredPosition is only the local x and y, and rect comes
		/// from sizeDelta and pivot alone, whereas in Unity both also depend on the anchors.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}
}
