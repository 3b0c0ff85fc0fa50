// Replacement for the EnhancedScroller asset (EnhancedUI.EnhancedScroller): a list that asks its delegate for the
// number of cells, their sizes and their views, and stacks the views under itself from top to bottom. A view is
// made from the cell prefab (a copy under the scroller) or reused: a reload hides them all and takes them back in the
// order they were made, so that the rows stand in the list's order. No virtualising: every cell is shown.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        internal EnhancedScrollerCellView m_prefab;
    }

    public class EnhancedScroller : MonoBehaviour
    {
        readonly List<EnhancedScrollerCellView> m_views = new List<EnhancedScrollerCellView>();

        public IEnhancedScrollerDelegate Delegate { get; set; }

        public void ReloadData()
        {
            foreach (var c in m_views) if (c) c.gameObject.SetActive(false);
            if (Delegate == null) return;
            int n = Delegate.GetNumberOfCells(this);
            var sizes = new float[n];
            for (int i = 0; i < n; i++) sizes[i] = Delegate.GetCellViewSize(this, i);
            float top = 0;
            for (int i = 0; i < n; i++)
            {
                var cell = Delegate.GetCellView(this, i, i);
                cell.gameObject.SetActive(true);
                var rt = (RectTransform)cell.transform;
                rt.anchoredPosition = new Vector2(0, -top);
                rt.sizeDelta = new Vector2(rt.sizeDelta.x, sizes[i]);
                top += sizes[i];
            }
        }

        // The first hidden view made from the same prefab (the ones this reload took are shown), or a new copy of the
        // prefab under the scroller.
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            var cell = m_views.Find(c => c && c.m_prefab == cellPrefab && !c.gameObject.activeSelf);
            if (!cell)
            {
                m_views.Add(cell = Instantiate(cellPrefab, transform));
                cell.m_prefab = cellPrefab;
            }
            return cell;
        }
    }
}
