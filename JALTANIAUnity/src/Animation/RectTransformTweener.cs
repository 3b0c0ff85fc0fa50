/*
 * Awake binds the tween's output to this transform's local position. Update and both start methods
 * copy controllerRect's current local position into valueTo first, so a target that moves during
 * the tween is followed.
 */
using UnityEngine;

namespace JALTANIA.Unity.Animation
{
    // Tweens its object's local position from tweenLocalPosition.valueFrom to the local position of controllerRect.
    public class RectTransformTweener : MonoBehaviour
    {
        public TweenVector3 tweenLocalPosition = new TweenVector3();
        public RectTransform controllerRect;

        void Awake()
        {
            tweenLocalPosition.Initialize(val => transform.localPosition = val);
        }

        void Update()
        {
            tweenLocalPosition.valueTo = controllerRect.localPosition;
            tweenLocalPosition.Update();
        }

        public void StartTween()
        {
            tweenLocalPosition.valueTo = controllerRect.localPosition;
            tweenLocalPosition.Start();
        }

        public void StartReverseTween()
        {
            tweenLocalPosition.valueTo = controllerRect.localPosition;
            // Reverse start goes to the UTweener directly, because TweenVector3 has no reverse
            // wrapper.
            tweenLocalPosition.tweener.StartReverse();
        }
    }
}
