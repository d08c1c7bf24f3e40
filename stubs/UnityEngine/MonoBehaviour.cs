// Stand-in for the Unity engine (UnityEngine): scripts, coroutines, Invoke and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        class Routine { public MonoBehaviour owner; public string name; public IEnumerator steps; public float resumeAt; public CustomYieldInstruction waitFor; }
        class Call { public MonoBehaviour owner; public string name; public float due, rate; }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Call> calls = new List<Call>();
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        bool awoken, started;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Found by name whatever its access, as Unity finds it.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo found;
            if (!methods.TryGetValue((type, name), out found)) methods[(type, name)] = found = Lookup(type, name);
            return found;
        }

        static MethodInfo Lookup(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                if (m != null) return m;
            }
            return null;
        }

        /// <summary>
        /// An exception thrown by a script method propagates out of EngineHost.Frame here and skips
        /// the rest of that frame; Unity logs it and goes on with the other scripts.
        /// </summary>
        object Call0(string method)
        {
            MethodInfo m = FindMethod(GetType(), method);
            if (m == null) return null;
            try { return m.Invoke(this, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal void Activate()
        {
            if (!awoken) { awoken = true; live.Add(this); Call0("Awake"); }
            if (enabled && gameObject.activeInHierarchy) Call0("OnEnable");
        }

        internal void Deactivate()
        {
            if (enabled) Call0("OnDisable");
            routines.RemoveAll(r => r.owner == this);
        }

        internal static void Forget(MonoBehaviour mb)
        {
            live.Remove(mb);
            routines.RemoveAll(r => r.owner == mb);
            calls.RemoveAll(c => c.owner == mb);
        }

        bool Running { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }

        /// <summary>
        /// Starts even on an inactive object here, running up to the first yield; Unity refuses to
        /// start a coroutine on an inactive GameObject and logs an error.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            IEnumerator steps = Call0(methodName) as IEnumerator;
            if (steps == null) return;
            Routine r = new Routine { owner = this, name = methodName, steps = steps };
            routines.Add(r);
            Step(r);
        }

        public void StopCoroutine(string methodName) { routines.RemoveAll(r => r.owner == this && r.name == methodName); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            calls.Add(new Call { owner = this, name = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke() { calls.RemoveAll(c => c.owner == this); }

        public void CancelInvoke(string methodName) { calls.RemoveAll(c => c.owner == this && c.name == methodName); }

        static void Step(Routine r)
        {
            if (!r.steps.MoveNext()) { routines.Remove(r); return; }
            object current = r.steps.Current;
            r.waitFor = current as CustomYieldInstruction;
            WaitForSeconds wait = current as WaitForSeconds;
            // Any other yield, such as null or a nested IEnumerator, resumes at the next routine
            // pass without running the nested one, which Unity would run to its end first. A
            // routine started from Start or Update that yields null is therefore stepped again in
            // that same frame, because the routine pass follows Update; Unity resumes it next
            // frame.
            r.resumeAt = wait != null ? Time.time + wait.seconds : Time.time;
        }

        internal static void RunFrame()
        {
            foreach (MonoBehaviour mb in live.ToList())
            {
                if (mb.Running && !mb.started) { mb.started = true; mb.Call0("Start"); }
            }
            foreach (MonoBehaviour mb in live.ToList())
            {
                if (mb.Running && mb.started) mb.Call0("Update");
            }
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r) || !r.owner.Running) continue;
                if (r.waitFor != null ? r.waitFor.keepWaiting : Time.time < r.resumeAt) continue;
                Step(r);
            }
            foreach (Call c in calls.OrderBy(c => c.due).ToList())
            {
                if (!calls.Contains(c) || !c.owner.Running || Time.time < c.due) continue;
                if (c.rate > 0) c.due += c.rate; else calls.Remove(c);
                c.owner.Call0(c.name);
            }
        }

        internal static void Clear()
        {
            live.Clear();
            routines.Clear();
            calls.Clear();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>
    /// The host's part, not Unity's API: the example and the tests play the engine through it.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>A 64th of a second: exact in binary, so frames add up to whole seconds.</summary>
        public const float FrameTime = 1f / 64;
        public static string LastOpenedUrl;
        public static int LevelLoads;

        /// <summary>Runs one frame: Start where due, Update, coroutines, then Invoke.</summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            MonoBehaviour.RunFrame();
            Input.mouseDown = Input.mouseUp = false;
            Input.keyUp = KeyCode.None;
        }

        /// <summary>Runs frames for the given span of real seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Press(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
            Input.mouseDown = true;
            Frame();
        }

        public static void Release(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
            Input.mouseUp = true;
            Frame();
        }

        /// <summary>Presses and releases the pointer over an object; screen and world x, y are one to one.</summary>
        public static void Tap(GameObject target)
        {
            Press(target.transform.position);
            Release(target.transform.position);
        }

        public static void KeyUp(KeyCode key)
        {
            Input.keyUp = key;
            Frame();
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in MonoBehaviour.live.ToList())
            {
                MethodInfo m = MonoBehaviour.FindMethod(mb.GetType(), "OnApplicationPause");
                if (m != null && mb.enabled && mb.gameObject.activeInHierarchy) m.Invoke(mb, new object[] { paused });
            }
        }

        /// <summary>Clears the whole stand-in: objects, PlayerPrefs, time, input and the rest.</summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all) g.destroyed = true;
            GameObject.all.Clear();
            MonoBehaviour.Clear();
            PlayerPrefs.values.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.mouseDown = Input.mouseUp = false;
            Input.keyUp = KeyCode.None;
            Input.mousePosition = Vector3.zero;
            Application.platform = RuntimePlatform.Android;
            Application.loadedLevel = 0;
            Screen.width = 1080;
            Screen.height = 1920;
            AudioListener.volume = 1;
            LastOpenedUrl = null;
            LevelLoads = 0;
        }
    }
}
