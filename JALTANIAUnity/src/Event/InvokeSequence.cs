using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace JALTANIA.Unity.Event
{
    // Named items, each invoking its event and then executing for its duration; Execute runs one by name or index.
    public class InvokeSequence : MonoBehaviour
    {
        public List<InvokeSequenceItem> items = new List<InvokeSequenceItem>();

        // An item that the scene did not set is added empty on first use.
        public InvokeSequenceItem GetSequenceItem(string itemName)
        {
            var item = items.Find(i => i.name == itemName);
            if (item == null)
                items.Add(item = new InvokeSequenceItem { name = itemName });
            return item;
        }

        public void Execute(string itemName) => Execute(itemName, false);

        public void Execute(int index)
        {
            if (index < items.Count)
                Execute(items[index], false);
        }

        // force: finish at once, skipping the duration.
        public void Execute(string itemName, bool force) => Execute(GetSequenceItem(itemName), force);

        void Execute(InvokeSequenceItem item, bool force)
        {
            if (!force && gameObject.activeInHierarchy)
                StartCoroutine(Run(item, false));
            else
                for (var run = Run(item, true); run.MoveNext();) { }
        }

        IEnumerator Run(InvokeSequenceItem item, bool force)
        {
            item.isExecuting = true;
            item.onExecute.Invoke();
            if (!force && item.duration > 0)
                yield return new WaitForSeconds(item.duration);
            item.isExecuting = false;
            if (item.OnExecuteFinish != null)
                item.OnExecuteFinish();
        }
    }

    [Serializable]
    public class InvokeSequenceItem
    {
        public string name;
        public float duration;
        public UnityEvent onExecute = new UnityEvent();
        [NonSerialized] public bool isExecuting;
        public Action OnExecuteFinish;
    }

    // Invokes the actions the scene gives it.
    [Serializable]
    public class Invoker
    {
        public UnityEvent onInvoke = new UnityEvent();

        public void Invoke() => onInvoke.Invoke();
    }
}
