/*
 * One line of the table or admin chat in its scroller; the cell grows by a line height for each line
 * of its text.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

namespace CardGame.UI
{
    public class ChatTextItem : EnhancedScrollerCellView
    {
        public Text text;
        public float lineHeight = 20f;

        public string chatText
        {
            set { text.text = value; }
        }

        public float cellSize
        {
            get { return lineHeight * text.text.Split('\n').Length; }
        }
    }
}
