// A plain stand-in for the Unity engine, so that the scripts in src/ run here: the host's side,
// which runs a frame and clears the scene.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // OnEnable for what became live, Start once, FixedUpdate, the physics step, Update; each
        // pass skips what is no longer live. Last, the frame's input is cleared.
        public static void RunFrame()
        {
            List<MonoBehaviour> behaviours = GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                bool live = Live(b);
                if (live && !b.wasLive)
                {
                    Call(b, "OnEnable");
                }
                b.wasLive = live;
            }
            List<MonoBehaviour> snapshot = behaviours.Where(b => b.wasLive).ToList();
            foreach (MonoBehaviour b in snapshot.Where(b => Live(b) && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            Pass(snapshot, "FixedUpdate");
            Physics.Step(Time.fixedDeltaTime);
            Pass(snapshot, "Update");
            Input.axes.Clear();
            Input.down.Clear();
        }

        // Destroys every object and puts gravity back, so that a new scene starts fresh.
        public static void ClearScene()
        {
            foreach (GameObject g in GameObject.all.ToArray())
            {
                Object.Destroy(g);
            }
            Physics.gravity = Physics.startGravity;
        }

        private static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        private static void Pass(List<MonoBehaviour> behaviours, string method)
        {
            foreach (MonoBehaviour b in behaviours.Where(Live))
            {
                Call(b, method);
            }
        }

        private static void Call(MonoBehaviour b, string method)
        {
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
        }
    }
}
