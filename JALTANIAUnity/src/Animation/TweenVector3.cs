/*
 * Keeps a serialized TweenSetting next to the UTweener that uses it. The constructor copies the
 * tweener's default setting, the setter writes both, and Initialize pushes the serialized copy
 * back before installing the delegate that writes values out.
 */
using System;
using JALTANIA.Animation;
using UnityEngine;

namespace JALTANIA.Unity.Animation
{
    using Vector3 = UnityEngine.Vector3;

    // Tweens a Vector3 from valueFrom to valueTo by a UTweener; both ends are read at every step.
    [Serializable]
    public class TweenVector3
    {
        [SerializeField] TweenSetting m_setting;
        public Vector3 valueFrom;
        public Vector3 valueTo;
        readonly UTweener<Vector3> m_tweener = new UTweener<Vector3>();

        public TweenVector3()
        {
            m_setting = m_tweener.tweenSetting;
        }

        public UTweener<Vector3> tweener => m_tweener;

        public TweenSetting setting
        {
            get => m_setting;
            set
            {
                m_setting = value;
                m_tweener.tweenSetting = value;
            }
        }

        public void Initialize(Action<Vector3> onValue)
        {
            // Applied again because Unity deserialization can replace m_setting after the
            // constructor ran.
            m_tweener.tweenSetting = m_setting;
            m_tweener.tweenDelegate = (ref Vector3 val) =>
            {
                // Interpolates into val with the tweener's current progress and type, then hands
                // the result to the caller.
                TweenWrap.Tween(ref val, valueFrom, valueTo, m_tweener.progress, m_tweener.type);
                onValue(val);
            };
        }

        public void Start() => m_tweener.Start();

        public void Stop() => m_tweener.Stop();

        public void Update() => m_tweener.Update();
    }
}
