/*
 * Drives the base tweener from Unity's clock. Update advances it by the scaled frame delta, while
 * UpdateUnscaled advances it by real time elapsed since the last Start, StartReverse or
 * UpdateUnscaled call.
 */
using JALTANIA.Animation;
using UnityEngine;

namespace JALTANIA.Unity.Animation
{
    public class UTweener<T> : Tweener<T>
    {
        private float m_tmpTime;

        public UTweener()
        {
            base.tweenUpdateRate = Time.deltaTime;
        }

        public override float tweenUpdateRate
        {
            get
            {
                base.tweenUpdateRate = Time.deltaTime;
                return Time.deltaTime;
            }
        }

        public override void Update()
        {
            base.Update(Time.deltaTime);
        }

        /// <summary>
        /// Because this hides rather than overrides the base Start, calling Start through a
        /// Tweener&lt;T&gt; reference skips resetting m_tmpTime.
        /// </summary>
        public new void Start()
        {
            m_tmpTime = Time.realtimeSinceStartup;
            base.Start();
        }

        public new void StartReverse()
        {
            m_tmpTime = Time.realtimeSinceStartup;
            base.StartReverse();
        }

        public void UpdateUnscaled()
        {
            // The tick is measured from the last reset of m_tmpTime, so it is unaffected by
            // Time.timeScale.
            float tick = Time.realtimeSinceStartup - m_tmpTime;
            m_tmpTime = Time.realtimeSinceStartup;

            base.Update(tick);
        }
    }
}
