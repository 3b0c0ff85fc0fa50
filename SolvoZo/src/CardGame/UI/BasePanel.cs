using System.Collections;
using JALTANIA.Unity.Event;
using UnityEngine;

namespace CardGame.UI
{
    public abstract class BasePanel : Sequencer, IPanel
    {
        [SerializeField]
        private bool m_isShowed;

        public bool isShowed
        {
            get { return m_isShowed; }
        }

        private void Start()
        {
            Initialize();

            m_isShowed = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Show this panel.
        /// To override, use ShowPanel instead
        /// </summary>
        public void ShowPanel()
        {
            ShowPanel(false);
        }

        /// <summary>
        /// Hide this panel.
        /// To override, use HidePanel instead
        /// </summary>
        public void HidePanel()
        {
            HidePanel(false);
        }

        /// <summary>
        /// Show Panel
        /// </summary>
        /// <param name="forceExe">set it true to skip panel showing animation if any</param>
        public virtual void ShowPanel(bool forceExe)
        {
            if (m_isShowed)
                return;

            gameObject.SetActive(true);
            Sequence.Execute("ShowPanel", forceExe);

            m_isShowed = true;
        }
        
        /// <summary>
        /// Hide panel
        /// </summary>
        /// <param name="forceExe">set it true to skip panel hiding animation if any.</param>
        public virtual void HidePanel(bool forceExe)
        {
            if (!m_isShowed)
                return;

            InvokeSequenceItem seqItem = Sequence.GetSequenceItem("HidePanel");
            Sequence.Execute("HidePanel", forceExe);

            StartCoroutine(WaitToDisable(seqItem));
            m_isShowed = false;
        }

        private IEnumerator WaitToDisable(InvokeSequenceItem seqItem)
        {
            while (seqItem.isExecuting)
                yield return true;

            gameObject.SetActive(false);
        }

        protected abstract void Initialize();
    }
}
