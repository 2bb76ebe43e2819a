// Stand-in for the Unity engine's player loop, for the host (example/) that stands where the engine
// would: it runs one frame at a time, presses keys, and holds the scenes and Resources that the
// engine's editor would have built. Not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public double due;
            public float rate;
            public int frame;
            public bool dead;
        }

        internal static List<Timer> timers = new List<Timer>();
        internal static List<Object> doomed = new List<Object>();
        internal static int frameCount;
        internal static string nextScene;
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Scene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void Resource(string path, Object obj)
        {
            Resources.paths[path] = obj;
        }

        // Takes a built object and its children out of the running scene, as a prefab asset.
        public static void Prefab(GameObject go)
        {
            go.isPrefab = true;
            OutOfScene(go.transform);
        }

        static void OutOfScene(Transform t)
        {
            GameObject.scene.Remove(t.gameObject);
            foreach (Transform child in t.children)
                OutOfScene(child);
        }

        // Down for the next frame only.
        public static void Press(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        // One frame: triggers, Start, then Update (input first, as the UI's own Update), then the
        // invokes and coroutine waits that ran out in scaled time, then destroys and a scene load.
        public static void Frame(Action input = null)
        {
            frameCount++;
            Time.now += Time.deltaTime;
            Triggers();
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.scene)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour)
                        live.Add((MonoBehaviour)c);
            foreach (MonoBehaviour m in live)
            {
                if (Alive(m) && !m.started)
                {
                    m.started = true;
                    Call(m, "Start");
                }
            }
            if (input != null)
                Catch(input);
            foreach (MonoBehaviour m in live)
                if (Alive(m) && m.started)
                    Call(m, "Update");
            foreach (Timer t in timers.FindAll(t => t.due <= Time.now + 1e-6 && t.frame < frameCount))
            {
                if (t.dead)
                    continue;
                if (t.owner.destroyed)
                {
                    timers.Remove(t);
                    continue;
                }
                if (t.rate <= 0)
                    timers.Remove(t);
                else
                {
                    t.due = Time.now + t.rate;
                    t.frame = frameCount;
                }
                if (t.routine != null)
                    Step(t.owner, t.routine);
                else
                    Call(t.owner, t.method);
            }
            foreach (Object o in doomed.ToArray())
                o.Kill();
            doomed.Clear();
            Input.pressed.Clear();
            if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                foreach (GameObject go in GameObject.scene.ToArray())
                    go.Kill();
                timers.Clear();
                Console.WriteLine("[scene] " + name);
                scenes[name]();
            }
        }

        static bool Alive(MonoBehaviour m)
        {
            return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;
        }

        // Each object whose script takes triggers is tested against the boxes of the others; a box
        // that is hidden or destroyed drops out without an exit.
        static void Triggers()
        {
            List<BoxCollider2D> boxes = new List<BoxCollider2D>();
            List<MonoBehaviour> takers = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.scene)
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c is BoxCollider2D && ((BoxCollider2D)c).enabled)
                        boxes.Add((BoxCollider2D)c);
                    else if (c is MonoBehaviour && (Find(c, "OnTriggerEnter2D") != null || Find(c, "OnTriggerExit2D") != null))
                        takers.Add((MonoBehaviour)c);
                }
            }
            foreach (MonoBehaviour m in takers)
            {
                List<BoxCollider2D> was = m.inside;
                m.inside = boxes.FindAll(b => b.gameObject != m.gameObject && b.Contains(m.transform.position));
                foreach (BoxCollider2D b in was)
                    if (!m.inside.Contains(b) && boxes.Contains(b))
                        Call(m, "OnTriggerExit2D", b);
                foreach (BoxCollider2D b in m.inside)
                    if (!was.Contains(b))
                        Call(m, "OnTriggerEnter2D", b);
            }
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            bool more = false;
            Catch(() => more = routine.MoveNext());
            if (!more)
                return;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            timers.Add(new Timer { owner = owner, routine = routine, due = Time.now + (wait == null ? 0 : wait.seconds), frame = frameCount });
        }

        static MethodInfo Find(object target, string method)
        {
            (Type, string) key = (target.GetType(), method);
            MethodInfo info;
            if (!methods.TryGetValue(key, out info))
                methods[key] = info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return info;
        }

        // By name, private methods included, as the engine calls the scripts' messages.
        internal static void Call(MonoBehaviour m, string method, params object[] args)
        {
            MethodInfo info = Find(m, method);
            if (info != null)
                Catch(() => info.Invoke(m, args));
        }

        // An exception from a script is written to the console and the frame goes on.
        static void Catch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }
    }
}
