/*
 * Dialog base that shows and hides through the Sequencer sequences named ShowDialog and
 * HideDialog, and tracks visibility in m_isShowed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JALTANIA.Unity;
using JALTANIA.Unity.Animation;
using JALTANIA.Unity.Event;

namespace CardGame.UI
{
    public class BaseDialog : Sequencer, IDialog
    {
        bool m_isShowed;
        public bool isShowed
        {
            get => m_isShowed;
        }

        public virtual void ShowDialog()
        {
            // m_isShowed turns true only when the show sequence finishes, so a second call made
            // during the animation passes this check again.
            if (!m_isShowed)
            {
                gameObject.SetActive(true);

                InvokeSequenceItem sequenceItem = Sequence.GetSequenceItem("ShowDialog");
                // Assignment replaces any earlier finish handler on the shared sequence item.
                sequenceItem.OnExecuteFinish = () => { m_isShowed = true; };
                Sequence.Execute("ShowDialog", false);
            }
        }

        public virtual void HideDialog()
        {
            if (m_isShowed)
            {
                InvokeSequenceItem sequenceItem = Sequence.GetSequenceItem("HideDialog");
                sequenceItem.OnExecuteFinish = () => { m_isShowed = false; };
                Sequence.Execute("HideDialog", false);


                // The object stays active until the hide sequence stops executing, which is
                // checked once per frame, so the animation can play before the object is disabled.
                StartCoroutine(WaitToDisable(sequenceItem));
            }
        }

        IEnumerator WaitToDisable(InvokeSequenceItem seqItem)
        {
            while (seqItem.isExecuting)
            {
                yield return true;
            }
            gameObject.SetActive(false);
        }
    }
}
