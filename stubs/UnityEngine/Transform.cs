// Stand-in for Unity's Transform and RectTransform: a parent/child tree with sibling order, local
// and world pose (rotations about any axis, uniform scales), SetParent keeping the world pose, and
// the rect fields of UI layout with anchors stretching over the parent's rect.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal List<Transform> m_children = new List<Transform>();
        Transform m_parent;
        Vector3 m_localPosition;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, scale.z == 0 ? 0 : local.z / scale.z);
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool bWorldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = newParent;
            if (newParent != null)
            {
                newParent.m_children.Add(this);
            }
            if (bWorldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                m_localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, parentScale.z == 0 ? m_localScale.z : worldScale.z / parentScale.z);
            }
        }

        public void Rotate(float fX, float fY, float fZ)
        {
            m_localRotation = m_localRotation * Quaternion.Euler(fX, fY, fZ);
        }

        public int GetSiblingIndex()
        {
            // A root transform always gives 0 in this stub, unlike Unity, which gives its place
            // among the scene's root objects; SetSiblingIndex below likewise does nothing on a
            // root here, where Unity reorders the roots.
            return m_parent == null ? 0 : m_parent.m_children.IndexOf(this);
        }

        public void SetSiblingIndex(int nIndex)
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Insert(Mathf.Max(0, Mathf.Min(nIndex, m_parent.m_children.Count)), this);
            }
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        internal virtual void CopyPoseTo(Transform target)
        {
            target.m_localPosition = m_localPosition;
            target.m_localRotation = m_localRotation;
            target.m_localScale = m_localScale;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            // The anchored position is plain local x and y in this stub, so anchors and the
            // parent's rect play no part; in Unity it is measured from the anchor reference point,
            // and the two agree only when that point falls on the parent's pivot.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        Vector2 ParentSize
        {
            get
            {
                RectTransform parentRect = parent as RectTransform;
                return parentRect == null ? Vector2.zero : parentRect.rect.size;
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 parentSize = ParentSize;
                float fWidth = sizeDelta.x + (anchorMax.x - anchorMin.x) * parentSize.x;
                float fHeight = sizeDelta.y + (anchorMax.y - anchorMin.y) * parentSize.y;
                return new Rect(-pivot.x * fWidth, -pivot.y * fHeight, fWidth, fHeight);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set
            {
                Vector2 offsetMaxOld = offsetMax;
                sizeDelta = offsetMaxOld - value;
                anchoredPosition = value + new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y)); }
            set
            {
                Vector2 offsetMinOld = offsetMin;
                sizeDelta = value - offsetMinOld;
                anchoredPosition = offsetMinOld + new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float fSize)
        {
            Vector2 parentSize = ParentSize;
            if (axis == Axis.Horizontal)
            {
                sizeDelta.x = fSize - (anchorMax.x - anchorMin.x) * parentSize.x;
            }
            else
            {
                sizeDelta.y = fSize - (anchorMax.y - anchorMin.y) * parentSize.y;
            }
        }

        internal override void CopyPoseTo(Transform target)
        {
            base.CopyPoseTo(target);
            RectTransform rectTarget = target as RectTransform;
            if (rectTarget != null)
            {
                rectTarget.sizeDelta = sizeDelta;
                rectTarget.pivot = pivot;
                rectTarget.anchorMin = anchorMin;
                rectTarget.anchorMax = anchorMax;
            }
        }
    }
}
