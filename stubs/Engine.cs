// Stand-in for the Unity engine's player loop. A host (the example, the tests) builds objects and
// calls RunFrame once per frame; messages are found by name, as the engine finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float time)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        /// <summary>
        /// One frame: a pending scene load, Awake then Start on components not yet started,
        /// Update, due Invokes and coroutines, physics and triggers, then OnGUI.
        /// </summary>
        public static void RunFrame(float deltaTime) {
            SceneManager.LoadPending();
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var fresh = Behaviours(false);
            fresh.ForEach(b => Send(b, "Awake"));
            fresh.ForEach(b => { b.started = true; Send(b, "Start"); });
            Behaviours(true).ForEach(b => Send(b, "Update"));
            foreach (var call in invokes.Where(i => i.time <= Time.time).ToList()) {
                invokes.Remove(call);
                Send(call.target, call.method);
            }
            foreach (var run in routines.Where(r => r.time <= Time.time).ToList()) {
                routines.Remove(run);
                if (run.owner != null) Resume(run.owner, run.routine);
            }
            Physics.Step(deltaTime);
            GUI.labels.Clear();
            Behaviours(true).ForEach(b => Send(b, "OnGUI"));
            Input.EndFrame();
        }

        /// <summary>Drops every object and pending call, and sets the clock and input back.</summary>
        public static void Reset() {
            Clear();
            Time.time = 0;
            Input.Reset();
            SceneManager.Reset();
            Tobii.EyeTracking.EyeTracking.Reset();
            Application.quitRequested = false;
        }

        internal static void Clear() {
            objects.ToList().ForEach(Object.Destroy);
            invokes.Clear();
            routines.Clear();
            Physics.touching.Clear();
        }

        static List<MonoBehaviour> Behaviours(bool started) =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.started == started).ToList();

        internal static void Invoke(MonoBehaviour target, string method, float delay) { invokes.Add((target, method, Time.time + delay)); }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
            if (routine.MoveNext()) routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        /// <summary>Calls the named message if the component has it; an exception is logged and the frame goes on.</summary>
        internal static void Send(Component target, string message, params object[] args) {
            if (target == null) return;
            var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length) return;
            try {
                method.Invoke(target, args);
            } catch (TargetInvocationException e) {
                Console.Error.WriteLine($"{target.GetType().Name}.{message}: {e.InnerException}");
            }
        }
    }
}
