/*
 * Keeps a list of listeners and runs an action on each live one. Call skips listeners whose Alive
 * is false and removes them only after the loop, because a List cannot change while foreach walks
 * it. For the same reason, act must not add or remove listeners.
 */
using System;
using System.Collections.Generic;
using SolvoZo.Main.Interfaces;

namespace SolvoZo.Game
{
    public abstract class EventDispatcher<T> where T : IListener
    {
        public List<T> Listeners { get; private set; }

        protected EventDispatcher()
        {
            Listeners = new List<T>();
        }

        public void AddListener(T listener)
        {
            Listeners.Add(listener);
        }

        public void RemoveListener(T listener)
        {
            Listeners.Remove(listener);
        }

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        protected void Call(Action<T> act)
        {
            var dropped = new List<T>();
            foreach (var listener in Listeners)
            {
                if (listener.Alive)
                {
                    act(listener);
                    continue;
                }

                dropped.Add(listener);
            }

            foreach (var drop in dropped)
                Listeners.Remove(drop);
        }
    }
}
