/*
 * Holds a 3D position in a tree of transforms, where moving one transform moves its whole subtree.
 * Translate adds the offset to this position and calls Translate on each child, which recurses
 * further down. The position setter translates by the difference from the current value.
 * localPosition is the offset from the parent's position. The parent link and the childs list are
 * not tied to each other.
 */
using System.Collections.Generic;

namespace JALTANIA.Drawing
{
    public class Transform
    {
        Vector3 m_position;
        Vector3 m_localPosition;
        Vector3 m_rotation;
        Vector3 m_localRotation;
        Vector3 m_scale;

        Transform m_parent=null;
        List<Transform> m_childs = new List<Transform>();

        public virtual Vector3 position {
            get {
                return m_position;
            }
            set{
                //计算偏差
                Vector3 diff = value - m_position;
                this.Translate(diff.x, diff.y, diff.z);
                m_position = value;
            }
        }

        public virtual Vector3 localPosition {
            get {
                if (m_parent == null) return m_position;
                // E.g. position (5, 0, 0) under a parent at (2, 0, 0) gives (3, 0, 0).
                return m_position - m_parent.m_position;
            }
        }

        public virtual Vector3 scale
        {
            get
            {
                return m_scale;
            }
        }
        public virtual void Translate(float x, float y, float z)
        {
            m_position.x += x;
            m_position.y += y;
            m_position.z += z;
            foreach (var item in m_childs)
            {
                item.Translate(x,y,z);
            }
        }
        public virtual void Scale(float x, float y, float z)
        {

        }

        /// <summary>
        /// Returns the live list, so children are added or removed through it; doing so does not
        /// set their parent.
        /// </summary>
        public virtual List<Transform> childs {
            get {
                return m_childs;
            }
        }
        public virtual Transform parent {
            get {
                return m_parent;
            }
            set {
                m_parent = value;
            }
        }

    }
}
