// Stand-in for Unity's player loop: one game clock with a fixed frame step, Start and Update,
// coroutines, Invoke and delayed Destroy. The start and the tests drive it through EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Game time that one frame advances the clock by.
        /// </summary>
        public const float FrameTime = 0.02f;

        internal static double now;
        internal static int frame;
        internal static bool quitRequested;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<Timed> timed = new List<Timed>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private class Timed
        {
            public double at;
            public Object owner;
            public Action action;
        }

        /// <summary>
        /// True while a coroutine, an Invoke, a delayed Destroy or a Start is still to run.
        /// </summary>
        internal static bool HasWork
        {
            get
            {
                return routines.Count > 0 || timed.Count > 0 || behaviours.Exists(b => Live(b) && !b.started);
            }
        }

        /// <summary>
        /// Runs frames until nothing is left to run, the game quits or the game-time limit passes.
        /// </summary>
        public static void Run(float maxSeconds)
        {
            double end = now + maxSeconds;
            while (HasWork && !quitRequested && now < end)
            {
                Step();
            }
        }

        /// <summary>
        /// One frame: Start for new scripts, Update, then coroutines, Invoke and delayed Destroy.
        /// </summary>
        public static void Step()
        {
            now += FrameTime;
            frame++;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Live(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Live(b) && b.started)
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine r in routines.ToArray())
            {
                if (!Alive(r.owner))
                {
                    routines.Remove(r);
                }
                else if (r.frame < frame && Ready(r))
                {
                    Advance(r);
                }
            }
            foreach (Timed t in timed.ToArray())
            {
                if (t.at <= now + 1e-6)
                {
                    timed.Remove(t);
                    if (ReferenceEquals(t.owner, null) || !t.owner.destroyed)
                    {
                        Try(t.action);
                    }
                }
            }
        }

        /// <summary>
        /// A new start: every object is dropped without messages, the clock and the scene go back
        /// to zero and PlayerPrefs is read again from its file.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            timed.Clear();
            now = 0;
            frame = 0;
            quitRequested = false;
            SceneManagement.SceneManager.active = new SceneManagement.Scene();
            PlayerPrefs.Load();
        }

        internal static void Schedule(float delay, Object owner, Action action)
        {
            timed.Add(new Timed { at = now + delay, owner = owner, action = action });
        }

        /// <summary>
        /// An outside service's answer: it runs on the next frame, as an answer from the network
        /// comes after the call that asked.
        /// </summary>
        internal static void NextFrame(Action action)
        {
            Schedule(0f, null, action);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!Alive(owner))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine(owner, routine);
            routines.Add(r);
            Advance(r);
            return r;
        }

        private static bool Ready(Coroutine r)
        {
            try
            {
                return r.ready == null || r.ready();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(r);
                return false;
            }
        }

        /// <summary>
        /// Runs the coroutine to its next yield; a nested enumerator runs at once, as in Unity. It
        /// resumes no earlier than the next frame.
        /// </summary>
        private static void Advance(Coroutine r)
        {
            r.ready = null;
            r.frame = frame;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!moved)
                {
                    r.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                if (y is WaitForSeconds w)
                {
                    double until = now + w.seconds;
                    r.ready = () => now + 1e-6 >= until;
                }
                else if (y is WaitUntil u)
                {
                    r.ready = u.predicate;
                }
                else if (y is Coroutine other)
                {
                    r.ready = () => other.done;
                }
                return;
            }
            Finish(r);
        }

        private static void Finish(Coroutine r)
        {
            r.done = true;
            routines.Remove(r);
        }

        private static bool Alive(MonoBehaviour b)
        {
            return !b.destroyed && b.gameObject != null && b.gameObject.activeInHierarchy;
        }

        private static bool Live(MonoBehaviour b)
        {
            return Alive(b) && b.enabled && b.awoken;
        }

        /// <summary>
        /// Calls a script's method by name, private or public, as Unity's messages do; an
        /// IEnumerator result starts as a coroutine. Exceptions are logged and the game goes on.
        /// </summary>
        internal static void Send(MonoBehaviour target, string methodName)
        {
            MethodInfo m = FindMethod(target.GetType(), methodName);
            if (m == null)
            {
                return;
            }
            object result;
            try
            {
                result = m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return;
            }
            if (result is IEnumerator routine)
            {
                target.StartCoroutine(routine);
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == 0)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        private static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> ready;
        internal int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)EngineLoop.now; }
        }

        public static float deltaTime
        {
            get { return EngineLoop.FrameTime; }
        }
    }
}
