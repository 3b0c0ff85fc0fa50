/*
 * Forwards a string-typed animation event to the OnEventFired callback; nothing happens when no
 * callback is set.
 */
using System;
using UnityEngine;

namespace SolvoZo.Helper
{
    public class AnimationEventDispatcher : MonoBehaviour
    {
        public Action<string> OnEventFired;

        public void DispatchEvent(string type)
        {
            OnEventFired?.Invoke(type);
        }
    }
}
