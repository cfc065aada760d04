// A plain stand-in for the Unity engine, so that the scripts in src/ run here: events and visual
// effects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.Experimental.VFX
{
    public class VisualEffect : Behaviour
    {
        // The last event sent, to be read back.
        public string lastEvent;

        public void SendEvent(string eventName) => lastEvent = eventName;
    }

    public static class VFXManager
    {
        public static VisualEffect[] GetComponents() => GameObject.Active<VisualEffect>().ToArray();
    }
}
