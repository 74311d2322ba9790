// Stand-in for the Unity engine's player loop, not the engine: a simulated clock and the frames that
// send the scripts' messages, run their coroutines and move their rigidbodies. No rendering, no
// collision solving.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Simulation
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float at;
            public int frame;
        }

        internal static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Runs frames until the clock has gone on by seconds.
        public static void Run(float seconds)
        {
            int end = Time.frameCount + (int)Math.Round(seconds / Time.deltaTime);
            while (Time.frameCount < end)
                Step();
        }

        // One frame: Start where due, one physics step (FixedUpdate, then rigidbodies move), Update,
        // then the coroutines and invokes that are due.
        public static void Step()
        {
            Time.frameCount++;
            foreach (MonoBehaviour behaviour in starting.ToArray())
            {
                if (!behaviour.gameObject.activeInHierarchy)
                    continue;
                starting.Remove(behaviour);
                behaviour.started = true;
                if (Send(behaviour, "Start") is IEnumerator routine)
                    behaviour.StartCoroutine(routine);
            }
            SendAll("FixedUpdate");
            foreach (GameObject go in GameObject.Active())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body)
                    go.transform.position += body.velocity * Time.deltaTime;
            }
            SendAll("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.frame == Time.frameCount || routine.at > Time.time + Time.deltaTime / 2)
                    continue;
                routines.Remove(routine);
                // Unity stops the coroutines of an object that is no longer active.
                if (routine.owner.gameObject.activeInHierarchy)
                    Resume(routine);
            }
        }

        // Clears the scene, the clock and all that is scheduled, for a new scene.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.scene.ToArray())
                if (go.transform.parent == null)
                    Object.Destroy(go);
            starting.Clear();
            routines.Clear();
            Time.frameCount = 0;
        }

        internal static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
                return;
            routine.at = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            routine.frame = Time.frameCount;
            routines.Add(routine);
        }

        static void SendAll(string message)
        {
            foreach (GameObject go in GameObject.Active())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour behaviour && behaviour.started && go.activeInHierarchy)
                        Send(behaviour, message);
        }

        internal static object Send(MonoBehaviour behaviour, string message) =>
            Find(behaviour.GetType(), message)?.Invoke(behaviour, null);

        // Messages are found by name, private ones and those declared on a base class included.
        internal static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            return method;
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float deltaTime => 0.02f;
        public static float time => frameCount * deltaTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
