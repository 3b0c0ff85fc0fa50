/*
 * Tweens a transform's Euler angles toward the angles value, in local or world space.
 */
using JALTANIA.Unity;
using JALTANIA.Animation;
using JALTANIA.Unity.Animation;
using UnityEngine;

public class EulerAngleTweener : MonoBehaviour
{
    public Transform targetTransform;
    public TweenSetting tweenSetting;
    [SerializeField]
    Vector3 m_angles;
    public Vector3 angles
    {
        get { return m_angles; }
        set { m_angles = value; }
    }
    [FullBarToggle]
    public bool exeOnStart;
    TweenVector3 m_tweener;
    TweenSetting m_selectedTweenSetting;

    [FullBarToggle]
    public bool localMode = true;

    void Start()
    {
        m_tweener = new TweenVector3();
        m_tweener.setting = tweenSetting;
        // The start value is fixed from the angles at Start; later changes to angles only move the
        // target.
        m_tweener.valueFrom = m_angles;
        m_tweener.Initialize((val) =>
        {
            // localMode is read on every callback, so switching it at runtime takes effect on the
            // next update.
            if (localMode)
                targetTransform.localEulerAngles = val;
            else
                targetTransform.eulerAngles = val;
        });
        if (exeOnStart)
            m_tweener.Start();

    }

    void Update()
    {
        // Target and setting are refreshed every frame, so inspector or script changes apply
        // during a tween.
        m_tweener.valueTo = m_angles;
        m_tweener.Update();
        if (m_tweener.setting != tweenSetting)
            m_tweener.setting = tweenSetting;
    }

    public void StartTween()
    {
        // Needs Start to have run, because m_tweener is created there.
        m_tweener.Start();
    }

    public void StopTween()
    {
        m_tweener.Stop();
    }
}
