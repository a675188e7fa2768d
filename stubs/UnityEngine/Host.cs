// Stand-in for the Unity engine (not Unity's code): the host's side. It loads a scene that the
// host built, runs frames in game time, releases keys and keeps the log of Debug.Log.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int startFrame;
            public double resumeAt;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<string> log = new List<string>();
        internal static double time;
        internal static float deltaTime;
        internal static KeyCode keyUp, pendingKey;
        private static int frame;

        public static IReadOnlyList<GameObject> Roots => roots;
        public static bool QuitRequested { get; internal set; }

        /// <summary>Clears everything of the last run; PlayerPrefs are read again from dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject root in roots) MarkDestroyed(root);
            roots.Clear();
            destroyQueue.Clear();
            routines.Clear();
            log.Clear();
            time = frame = 0;
            keyUp = pendingKey = KeyCode.None;
            QuitRequested = false;
            Application.persistentDataPath = dataPath ?? Application.persistentDataPath;
            PlayerPrefs.prefs = null;
        }

        /// <summary>Puts the roots in the scene and wakes their active components in order.</summary>
        public static void LoadScene(params GameObject[] sceneRoots)
        {
            roots.AddRange(sceneRoots);
            foreach (GameObject root in sceneRoots) Activate(root);
        }

        /// <summary>The back key (or any key) released, seen by Input.GetKeyUp in the next frame.</summary>
        public static void ReleaseKey(KeyCode key) => pendingKey = key;

        public static List<string> TakeLog()
        {
            List<string> lines = log.ToList();
            log.Clear();
            return lines;
        }

        /// <summary>One frame: Start, Update, coroutines, then what was destroyed goes.</summary>
        public static void Frame()
        {
            // Each frame advances a fixed 1/targetFrameRate seconds, or 1/60 when unset, so game
            // time moves only as Frame is called; Unity measures deltaTime from real time.
            deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            time += deltaTime;
            frame++;
            keyUp = pendingKey;
            pendingKey = KeyCode.None;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started && b)) Call(behaviour, "Update");
            foreach (Routine routine in routines.ToList())
            {
                // A routine stops here only when its owner is destroyed; Unity also stops a
                // behaviour's coroutines when its GameObject is deactivated.
                if (!routine.owner) routines.Remove(routine);
                else if (routine.startFrame < frame && time >= routine.resumeAt - 1e-6) Step(routine);
            }
            keyUp = KeyCode.None;
            foreach (Object obj in destroyQueue.ToList()) Remove(obj);
            destroyQueue.Clear();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) =>
            Step(new Routine { owner = owner, body = body });

        private static void Step(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext()) return;
            routine.startFrame = frame;
            routine.resumeAt = time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(routine);
        }

        internal static bool InScene(GameObject go)
        {
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            return roots.Contains(go);
        }

        /// <summary>Active objects in the scene, parents before children.</summary>
        internal static IEnumerable<GameObject> ActiveObjects() => roots.ToList().SelectMany(Tree);

        private static IEnumerable<GameObject> Tree(GameObject go) => !go.activeSelf ? Enumerable.Empty<GameObject>() :
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(child => Tree(child.gameObject)));

        private static List<MonoBehaviour> Behaviours() =>
            ActiveObjects().SelectMany(go => go.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();

        /// <summary>Awake (once) and OnEnable for the active behaviours of go and its children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour behaviour in Tree(go).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList())
            {
                if (behaviour.gameObject.activeInHierarchy) Wake(behaviour);
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            // OnEnable is called here even for a disabled behaviour, unlike Unity, which calls it
            // only on enabled ones.
            Call(behaviour, "OnEnable");
        }

        /// <summary>Calls a method by name with these arguments, private ones too; none where it is missing.</summary>
        internal static object Call(object target, string method, params object[] args)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                args.Select(a => a.GetType()).ToArray());
            return info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private static void Remove(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = go.transform.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ForEach(child => MarkDestroyed(child.gameObject));
        }
    }
}
