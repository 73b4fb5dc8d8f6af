// Stand-in for UnityEngine.Events: UnityAction and a UnityEvent holding runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Listeners added at run time are not copied when the owner is instantiated, as in the engine.</summary>
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { if (call != null) _listeners.Add(call); }


        public void RemoveAllListeners() { _listeners.Clear(); }

        /// <summary>Calls a copy of the list, so listeners may add or remove listeners while it runs.</summary>
        public void Invoke()
        {
            foreach (var listener in _listeners.ToArray()) listener();
        }
    }
}
