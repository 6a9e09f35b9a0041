using System;
using System.Collections.Generic;

namespace CustomMessage
{
    public enum MessageName
    {
        GameStateChange,
        GameSpeedChange,
        CollectItem,
        HealingPlayer,
        RebornPlayer,
        SpawnEnemy,
        PoolGameObjectDespawn
    }

    public static class MessageManager
    {
        #region Variables

        private static readonly Dictionary<MessageName, List<Delegate>> _dicListener = new Dictionary<MessageName, List<Delegate>>();

        #endregion

        #region AddListener

        public static void AddListener(MessageName messageName, Action listener)
        {
            AddDelegate(messageName, listener);
        }

        public static void AddListener<T>(MessageName messageName, Action<T> listener)
        {
            AddDelegate(messageName, listener);
        }

        public static void AddListener<T1, T2>(MessageName messageName, Action<T1, T2> listener)
        {
            AddDelegate(messageName, listener);
        }

        public static void AddListener<T1, T2, T3>(MessageName messageName, Action<T1, T2, T3> listener)
        {
            AddDelegate(messageName, listener);
        }

        #endregion

        #region RemoveListener

        public static void RemoveListener(MessageName messageName, Action listener)
        {
            RemoveDelegate(messageName, listener);
        }

        public static void RemoveListener<T>(MessageName messageName, Action<T> listener)
        {
            RemoveDelegate(messageName, listener);
        }

        public static void RemoveListener<T1, T2>(MessageName messageName, Action<T1, T2> listener)
        {
            RemoveDelegate(messageName, listener);
        }

        public static void RemoveListener<T1, T2, T3>(MessageName messageName, Action<T1, T2, T3> listener)
        {
            RemoveDelegate(messageName, listener);
        }

        #endregion

        #region Broadcast

        public static void Broadcast(MessageName messageName)
        {
            List<Delegate> listeners;
            Delegate[] snapshot = GetSnapshot(messageName, out listeners);
            for (int i = 0; i < snapshot.Length; i++)
            {
                Action action = snapshot[i] as Action;
                if (action != null && listeners.Contains(action))
                {
                    action();
                }
            }
        }

        public static void Broadcast<T>(MessageName messageName, T arg)
        {
            List<Delegate> listeners;
            Delegate[] snapshot = GetSnapshot(messageName, out listeners);
            for (int i = 0; i < snapshot.Length; i++)
            {
                Action<T> action = snapshot[i] as Action<T>;
                if (action != null && listeners.Contains(action))
                {
                    action(arg);
                }
            }
        }

        public static void Broadcast<T1, T2>(MessageName messageName, T1 arg1, T2 arg2)
        {
            List<Delegate> listeners;
            Delegate[] snapshot = GetSnapshot(messageName, out listeners);
            for (int i = 0; i < snapshot.Length; i++)
            {
                Action<T1, T2> action = snapshot[i] as Action<T1, T2>;
                if (action != null && listeners.Contains(action))
                {
                    action(arg1, arg2);
                }
            }
        }

        public static void Broadcast<T1, T2, T3>(MessageName messageName, T1 arg1, T2 arg2, T3 arg3)
        {
            List<Delegate> listeners;
            Delegate[] snapshot = GetSnapshot(messageName, out listeners);
            for (int i = 0; i < snapshot.Length; i++)
            {
                Action<T1, T2, T3> action = snapshot[i] as Action<T1, T2, T3>;
                if (action != null && listeners.Contains(action))
                {
                    action(arg1, arg2, arg3);
                }
            }
        }

        #endregion

        #region Private Method

        private static void AddDelegate(MessageName messageName, Delegate listener)
        {
            if (listener == null)
            {
                return;
            }

            List<Delegate> listeners;
            if (!_dicListener.TryGetValue(messageName, out listeners))
            {
                listeners = new List<Delegate>();
                _dicListener.Add(messageName, listeners);
            }

            listeners.Add(listener);
        }

        private static void RemoveDelegate(MessageName messageName, Delegate listener)
        {
            if (listener == null)
            {
                return;
            }

            List<Delegate> listeners;
            if (_dicListener.TryGetValue(messageName, out listeners))
            {
                listeners.Remove(listener);
            }
        }

        // A copy of the listeners, so that a listener added or removed during a broadcast
        // does not break the loop; a listener removed meanwhile is not called any more.
        private static Delegate[] GetSnapshot(MessageName messageName, out List<Delegate> listeners)
        {
            if (!_dicListener.TryGetValue(messageName, out listeners) || listeners.Count == 0)
            {
                listeners = null;
                return Array.Empty<Delegate>();
            }

            return listeners.ToArray();
        }

        #endregion
    }
}
