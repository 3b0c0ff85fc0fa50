/*
 * Keeps an axis-aligned rectangle in a tree of parent and child rectangles, where moves and
 * resizes can carry down to every descendant. Translate shifts this rectangle and, through
 * translateAll, each descendant by the same offset. Resize changes the size around the point the
 * anchor gives; with includeChildren it gives each descendant the same absolute size around that
 * descendant's own anchor. The parent link and the child list are set separately: AddChild does
 * not set the child's parent, and setting parent does not add to any list, so callers keep both in
 * step. GetBound returns the box around this rectangle and all its descendants.
 */
using System.Collections.Generic;
using JALTANIA.Math;
namespace JALTANIA.Drawing
{
    public class RectTransform
    {
        private string m_name = null;

        private Rectf m_rect;

        /// <summary>
        /// The point that stays fixed in Resize. m_anchorPosition caches it, and it holds a
        /// caller-given point only when the anchor is Custom.
        /// </summary>
        AnchorPoint m_anchor = AnchorPoint.UpperLeft;
        Vector2 m_anchorPosition;

        RectTransform m_parent = null;
        List<RectTransform> m_childs = new List<RectTransform>();

        public Rectf rect { get { return m_rect; } }

        public string name {
            get {
                return m_name;
            }
            set {
                m_name = value;
            }
        }

        public virtual Vector2 position
        {
            get
            {
                return new Vector2(m_rect.x, m_rect.y);
            }
            set
            {
                // Moves by the difference from the current corner and takes the children along,
                // because Translate gets includeChildren true.
                Translate(value.x - m_rect.x, value.y - m_rect.y, true);
            }
        }

        public virtual Vector2 localPosition
        {
            get
            {
                if (m_parent == null)
                {
                    return position;
                }
                // Offset from the parent rectangle's corner; e.g. own x 30 with parent x 10 gives
                // local x 20.
                return new Vector2(m_rect.x - m_parent.m_rect.x, m_rect.y - m_parent.m_rect.y);
            }
            set
            {
                // Either way this goes through the position setter, so children move with it; with
                // a parent, the world position becomes the parent's position plus the offset.
                if (m_parent == null)
                {
                    this.position = value;
                }
                else
                    this.position = m_parent.position + value;
            }
        }

        public virtual Vector2 size
        {
            get
            {
                return new Vector2(m_rect.width, m_rect.height);
            }
            set
            {
                // Setting size resizes only this rectangle; children keep their sizes.
                Resize(value,false);
            }
        }
        public virtual AnchorPoint anchor {
            get {
                return m_anchor;
            }
            set {
                m_anchor = value;
            }
        }

        public Vector2 anchorPosition {
            get
            {
                // For any fixed anchor the point is recomputed from the current rectangle on each
                // read and cached, so the stored value only matters for Custom.
                if(m_anchor != AnchorPoint.Custom)
                    return m_anchorPosition = calcAnchorPoint();
                return m_anchorPosition;
            }
            set {
                // Writes are ignored unless the anchor is Custom, so set anchor before
                // anchorPosition.
                if(m_anchor == AnchorPoint.Custom)
                    m_anchorPosition = value;
            }
        }

        public RectTransform parent {
            get {
                return m_parent;
            }
            set {
                m_parent = value;
            }
        }

        public int childCount {
            get {
                return m_childs.Count;
            }

        }
        /// <summary>
        /// An index outside 0 to childCount - 1 throws from the list.
        /// </summary>
        public RectTransform GetChild(int id) {
            return m_childs[id];
        }
        public virtual void AddChild(RectTransform transform) {
            m_childs.Add(transform);
        }
        public virtual void RemoveChild(RectTransform transform)
        {
            // Removes the first matching entry; nothing happens if the transform is not a child.
            m_childs.Remove(transform);
        }
        public virtual void RemoveChild(int id)
        {
            m_childs.RemoveAt(id);
        }

        public virtual void Translate(Vector2 move) {
            this.Translate(move.x, move.y, true);
        }
        public virtual void Translate(float x, float y, bool includeChildren)
        {
            // Width and height carry over unchanged; only the corner moves.
            m_rect = new Rectf(m_rect.x + x, m_rect.y + y, m_rect.width, m_rect.height);
            if (includeChildren) {
                translateAll(m_childs, x, y);
            }
        }
        public virtual void Resize(float newWidth, float newHeight, bool includeChildren) {
            float diff = (newWidth - m_rect.width);
            // percent splits the size change between the two edges: x moves back by diff * percent
            // and xMax forward by diff * (1 - percent). E.g. width 100 to 120 with percent 0.5
            // moves each edge out by 10; with percent 0 only xMax moves.
            float percent = UMath.LerpPercent(anchorPosition.x, m_rect.x, m_rect.xMax);
            m_rect.x -= diff * percent;
            m_rect.xMax += diff * (1 - percent);
            diff = (newHeight- m_rect.height);
            percent = UMath.LerpPercent(anchorPosition.y,m_rect.y,m_rect.yMax);
            m_rect.y -= diff * percent;
            m_rect.yMax += diff * (1 - percent);
            if (includeChildren)
                resizeAll(m_childs, newWidth, newHeight);
        }

        public virtual void Resize(Vector2 newSize, bool includeChildren)
        {
            this.Resize(newSize.x,newSize.y, includeChildren);
        }

        public Rectf GetBound() {
            // Starts from this rectangle, so the result always covers it.
            return calcBound(m_childs, m_rect);
        }
        public Vector2[] GetCorner() {
            return m_rect.GetCorner();
        }
        public void GetCorner(Vector2[] corner)
        {
            m_rect.GetCorner(corner);
        }
        /// <summary>
        /// Upper anchors use the y edge, Bottom anchors yMax, and Mid ones the midpoint. Custom
        /// falls to the default case and gives zero, but anchorPosition never calls this for
        /// Custom.
        /// </summary>
        private Vector2 calcAnchorPoint()
        {
            Vector2 newAnchor = Vector2.zero;
            switch (m_anchor)
            {
                case AnchorPoint.UpperLeft:
                    newAnchor.Set(m_rect.x, m_rect.y);
                    break;
                case AnchorPoint.UpperMid:
                    newAnchor.Set((m_rect.x + m_rect.xMax) * 0.5f, m_rect.y);
                    break;
                case AnchorPoint.UpperRight:
                    newAnchor.Set(m_rect.xMax, m_rect.y);
                    break;
                case AnchorPoint.MiddleLeft:
                    newAnchor.Set(m_rect.x, (m_rect.y + m_rect.yMax) * 0.5f);
                    break;
                case AnchorPoint.MiddleMid:
                    newAnchor.Set((m_rect.x + m_rect.xMax) * 0.5f, (m_rect.y + m_rect.yMax) * 0.5f);
                    break;
                case AnchorPoint.MiddleRight:
                    newAnchor.Set(m_rect.xMax, (m_rect.y + m_rect.yMax) * 0.5f);
                    break;
                case AnchorPoint.BottomLeft:
                    newAnchor.Set(m_rect.x, m_rect.yMax);
                    break;
                case AnchorPoint.BottomMid:
                    newAnchor.Set((m_rect.x + m_rect.xMax) * 0.5f, m_rect.yMax);
                    break;
                case AnchorPoint.BottomRight:
                    newAnchor.Set(m_rect.xMax, m_rect.yMax);
                    break;
                default:
                    break;
            }
            return newAnchor;
        }
        private Rectf calcBound(List<RectTransform> list, Rectf start) {
            Rectf newRect = start;
            foreach (RectTransform item in list)
            {
                if (item.m_rect.x < newRect.x) newRect.x = item.m_rect.x;
                if (item.m_rect.y < newRect.y) newRect.y = item.m_rect.y;
                if (item.m_rect.xMax > newRect.xMax) newRect.xMax = item.m_rect.xMax;
                if (item.m_rect.yMax > newRect.yMax) newRect.yMax = item.m_rect.yMax;
                // The recursive call starts from the box grown so far, so its result already
                // contains that box and merging it only widens.
                Rectf memRect = calcBound(item.m_childs, newRect);
                if (memRect.x < newRect.x) newRect.x = memRect.x;
                if (memRect.y < newRect.y) newRect.y = memRect.y;
                if (memRect.xMax > newRect.xMax) newRect.xMax = memRect.xMax;
                if (memRect.yMax > newRect.yMax) newRect.yMax = memRect.yMax;
            }
            return newRect;

        }
        private void resizeAll(List<RectTransform> list, float newWidth, float newHeight)
        {
            foreach (var item in list)
            {
                // includeChildren is false because resizeAll walks the child lists itself;
                // otherwise deeper descendants would be resized more than once.
                item.Resize(newWidth, newHeight, false);
                resizeAll(item.m_childs, newWidth, newHeight);
            }
        }
        private void translateAll(List<RectTransform> list, float x, float y)
        {
            foreach (var item in list)
            {
                // Passing false keeps each descendant from moving again through its own Translate,
                // since translateAll already recurses; with true, a grandchild would be shifted
                // twice.
                item.Translate(x, y, false);
                translateAll(item.m_childs, x, y);
            }
        }

        
    }
}
