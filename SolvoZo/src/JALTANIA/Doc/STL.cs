/*
 * Scans text for tags bounded by an open and a close character, and reports each tag's inner text
 * and start position through a callback. Construct it with two distinct, non-whitespace
 * delimiters, set onTagEvaluated, then call Evaluate.
 */
using System;

namespace JALTANIA.Doc {
    public class STL {
        public STL(char openSymbol, char closeSymbol) {
            if (openSymbol == closeSymbol) {
                throw new ArgumentException("OpenSym and CloseSym cannot be identical");
            }

            if (Char.IsWhiteSpace(openSymbol) || Char.IsWhiteSpace(closeSymbol)) {
                throw new ArgumentException("OpenSym or CloseSym cannot be white Space");
            }

            m_open = openSymbol;
            m_close = closeSymbol;
        }

        public char openSymbol {
            get {
                return m_open;
            }
        }

        public char closeSymbol {
            get {
                return m_close;
            }
        }

        /// <summary>
        /// Called once per closed tag with the index just after the open character and the text
        /// between the delimiters. When it is null, Evaluate still scans but reports nothing.
        /// </summary>
        public Action<int, string> onTagEvaluated {
            get {
                return m_onEvaluted;
            }

            set {
                m_onEvaluted = value;
            }
        }

        public void Evaluate(string text) {

            int len = text.Length;      // Length of the string
            int startIndex = -1;        // where the { is this time
            bool pendingOpen = false;   // did we stumble across a { with no }

            for (int i = 0; i < len; i++) {
                // An open character seen while a tag is pending is ignored and becomes part of
                // that tag's text, so tags do not nest: "{a{b}}" reports (1, "a{b}") and the final
                // close is skipped.
                if (text[i] == m_open && !pendingOpen) {
                    startIndex = i;
                    pendingOpen = true;
                }

                // A close character with no pending open is skipped, and an open left unclosed at
                // the end reports nothing; "a{b}c{d" gives only (2, "b").
                if (pendingOpen && text[i] == m_close) {
                    // The length i - 1 - startIndex excludes both delimiters, so "{}" yields an
                    // empty tag at index 1.
                    string tagText = text.Substring(startIndex + 1, i - 1 - startIndex);

                    if (m_onEvaluted != null) {
                        m_onEvaluted(startIndex + 1, tagText);
                    }

                    // reset the pending flag
                    pendingOpen = false;
                }
            }
        }

        private char m_open;
        private char m_close;

        private Action<int, string> m_onEvaluted;
    }
}
