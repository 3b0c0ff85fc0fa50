/*
 * Base component that caches the required sibling InvokeSequence on Awake and exposes it as
 * Sequence.
 */
using JALTANIA.Unity.Event;
using UnityEngine;

namespace CardGame {
    [RequireComponent(typeof(InvokeSequence))]
    public class Sequencer : MonoBehaviour {

        private InvokeSequence m_seq;

        public InvokeSequence Sequence {
            get {
                return m_seq;
            }
        }

        /// <summary>
        /// Subclasses that override Awake must call base.Awake, or Sequence stays null.
        /// </summary>
        protected virtual void Awake() {
            m_seq = GetComponent<InvokeSequence>();
        }
    }
}
