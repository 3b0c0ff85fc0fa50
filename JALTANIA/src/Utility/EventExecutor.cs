/*
 * Keeps ordered lists of callbacks with zero to four arguments and runs them all with one call.
 * Each class owns a private List of delegates. + and AddEvent append, - and RemoveEvent drop one
 * matching entry, and ClearEvent empties the list. Invoke walks the list in insertion order,
 * passing the same arguments to every callback. The five classes differ only in arity, so a change
 * to one usually belongs in all five.
 */
namespace JALTANIA.Utility
{
    using System;
    using System.Collections.Generic;

    public class EventExecutor
    {
        /// <summary>
        /// Duplicates are allowed: adding the same delegate twice makes it run twice per Invoke,
        /// and one removal takes away only the first copy.
        /// </summary>
        private List<Action> m_list = new List<Action>();
        public int eventCount
        {
            get
            {
                return m_list.Count;
            }
        }
        /// <summary>
        /// Changes e in place and returns that same object, so x += f keeps x pointing at the
        /// existing instance; a null e throws NullReferenceException.
        /// </summary>
        public static EventExecutor operator +(EventExecutor e, Action f)
        {
            e.m_list.Add(f);
            return e;
        }
        /// <summary>
        /// List.Remove compares delegates by method and target, so a separately written lambda with
        /// the same body does not match the one added; removing an absent delegate does nothing.
        /// </summary>
        public static EventExecutor operator -(EventExecutor e, Action f)
        {
            e.m_list.Remove(f);
            return e;
        }

        public void AddEvent(Action action)
        {
            m_list.Add(action);
        }
        public void RemoveEvent(Action action)
        {
            m_list.Remove(action);
        }
        public void ClearEvent()
        {
            m_list.Clear();
        }
        /// <summary>
        /// Callbacks run in the order they were added. If one throws, the rest are skipped. If one
        /// adds or removes a callback on this executor, the list enumerator throws
        /// InvalidOperationException, and a null entry throws when reached.
        /// </summary>
        public void Invoke()
        {
            foreach (var item in m_list) item();
        }
    }

    /// <summary>
    /// Same as EventExecutor, with one argument handed unchanged to every callback.
    /// </summary>
    public class EventExecutor<T>
    {
        private List<Action<T>> m_list = new List<Action<T>>();
        public int eventCount
        {
            get
            {
                return m_list.Count;
            }
        }
        public static EventExecutor<T> operator +(EventExecutor<T> e, Action<T> f)
        {
            e.m_list.Add(f);
            return e;
        }
        public static EventExecutor<T> operator -(EventExecutor<T> e, Action<T> f)
        {
            e.m_list.Remove(f);
            return e;
        }

        public void AddEvent(Action<T> action)
        {
            m_list.Add(action);
        }
        public void RemoveEvent(Action<T> action)
        {
            m_list.Remove(action);
        }
        public void ClearEvent()
        {
            m_list.Clear();
        }
        public void Invoke(T arg)
        {
            foreach (var item in m_list) item(arg);
        }
    }

    /// <summary>
    /// Same as EventExecutor, taking two arguments.
    /// </summary>
    public class EventExecutor<T1, T2>
    {
        private List<Action<T1, T2>> m_list = new List<Action<T1, T2>>();
        public int eventCount
        {
            get
            {
                return m_list.Count;
            }
        }
        public static EventExecutor<T1, T2> operator +(EventExecutor<T1, T2> e, Action<T1, T2> f)
        {
            e.m_list.Add(f);
            return e;
        }
        public static EventExecutor<T1, T2> operator -(EventExecutor<T1, T2> e, Action<T1, T2> f)
        {
            e.m_list.Remove(f);
            return e;
        }

        public void AddEvent(Action<T1, T2> action)
        {
            m_list.Add(action);
        }
        public void RemoveEvent(Action<T1, T2> action)
        {
            m_list.Remove(action);
        }
        public void ClearEvent()
        {
            m_list.Clear();
        }
        public void Invoke(T1 arg1, T2 arg2)
        {
            foreach (var item in m_list) item(arg1, arg2);
        }
    }

    /// <summary>
    /// Same pattern with three arguments.
    /// </summary>
    public class EventExecutor<T1, T2, T3>
    {
        private List<Action<T1, T2, T3>> m_list = new List<Action<T1, T2, T3>>();
        public int eventCount
        {
            get
            {
                return m_list.Count;
            }
        }
        public static EventExecutor<T1, T2, T3> operator +(EventExecutor<T1, T2, T3> e, Action<T1, T2, T3> f)
        {
            e.m_list.Add(f);
            return e;
        }
        public static EventExecutor<T1, T2, T3> operator -(EventExecutor<T1, T2, T3> e, Action<T1, T2, T3> f)
        {
            e.m_list.Remove(f);
            return e;
        }

        public void AddEvent(Action<T1, T2, T3> action)
        {
            m_list.Add(action);
        }
        public void RemoveEvent(Action<T1, T2, T3> action)
        {
            m_list.Remove(action);
        }
        public void ClearEvent()
        {
            m_list.Clear();
        }
        public void Invoke(T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (var item in m_list) item(arg1, arg2, arg3);
        }
    }

    /// <summary>
    /// Same pattern with four arguments, the largest arity provided.
    /// </summary>
    public class EventExecutor<T1, T2, T3, T4>
    {
        private List<Action<T1, T2, T3, T4>> m_list = new List<Action<T1, T2, T3, T4>>();
        public int eventCount
        {
            get
            {
                return m_list.Count;
            }
        }
        public static EventExecutor<T1, T2, T3, T4> operator +(EventExecutor<T1, T2, T3, T4> e, Action<T1, T2, T3, T4> f)
        {
            e.m_list.Add(f);
            return e;
        }
        public static EventExecutor<T1, T2, T3, T4> operator -(EventExecutor<T1, T2, T3, T4> e, Action<T1, T2, T3, T4> f)
        {
            e.m_list.Remove(f);
            return e;
        }

        public void AddEvent(Action<T1, T2, T3, T4> action)
        {
            m_list.Add(action);
        }
        public void RemoveEvent(Action<T1, T2, T3, T4> action)
        {
            m_list.Remove(action);
        }
        public void ClearEvent()
        {
            m_list.Clear();
        }
        public void Invoke(T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            // Every callback gets the same four values, so changes one callback makes to a
            // reference-type argument are seen by the ones after it.
            foreach (var item in m_list) item(arg1, arg2, arg3, arg4);
        }
    }
}
