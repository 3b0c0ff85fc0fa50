/*
 * Spinner that animates an Image's fill between start and finish with a ping-pong tweener. On each
 * turn the fill direction flips, and the image rotates by the angle Tween.DoTween gives for finish
 * or start on a 0 to 360 range. m_euler begins at zero, so the first turn overwrites the image's
 * own rotation.
 */
using JALTANIA.Animation;
using JALTANIA.Unity.Animation;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LoadingCircle : MonoBehaviour
{
    [Range(0, 1)] public float start;
    [Range(0, 1)] public float finish;
    public TweenSetting tweenSetting;

    private Image m_image;
    UTweener<float> m_tweener;
    Vector3 m_euler;

    void Start()
    {
        m_image = GetComponent<Image>();

        m_tweener = new UTweener<float>();
        m_tweener.tweenSetting = tweenSetting;
        m_tweener.tweenDelegate = UpdateFill;
        m_tweener.OnPingPong = () =>
        {
            m_image.fillClockwise = !m_image.fillClockwise;

            if (m_tweener.direction == TweenDirection.Reverse)
            {
                m_euler.z += Tween.DoTween(0f, 360f, finish);
            }
            else if (m_tweener.direction == TweenDirection.Forward)
            {
                m_euler.z -= Tween.DoTween(0f, 360f, start);
            }

            m_image.transform.localEulerAngles = m_euler;
        };
        m_tweener.Start();
    }

    void Update()
    {
        m_tweener.Update();
    }

    void UpdateFill(ref float val)
    {
        // Recomputes the value from progress and tween type, writes it back through ref, and
        // applies it to the fill.
        val = Tween.DoTween(start, finish, m_tweener.progress, m_tweener.type);
        m_image.fillAmount = val;
    }
}
