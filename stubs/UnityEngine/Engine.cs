// Stand-in for Unity's player loop and scene lifetime. The host steps it with a fixed frame time:
// Awake and OnEnable on creation, Start before the first update, FixedUpdate on fixed steps with the
// physics after it, Update, Invoke and coroutines, the animators and agents, LateUpdate, visibility
// messages, then the destroys and scene loads that the frame asked for; OnApplicationQuit on quitting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        // The host's frame time in unscaled seconds.
        public static float frameTime = 0.02f;

        internal struct Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double time;
        }

        struct TimedDestroy
        {
            public Object obj;
            public double time;
        }

        static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<TimedDestroy> destroys = new List<TimedDestroy>();
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static int suspended;
        static bool inFrame;
        static double fixedAccumulator;
        internal static string pendingScene;

        internal static GameObject[] SceneObjects()
        {
            return sceneObjects.ToArray();
        }

        internal static void Register(GameObject go)
        {
            sceneObjects.Add(go);
        }

        // Holds Awake back while a scene or a clone is being put together.
        internal static void Suspend()
        {
            suspended++;
        }

        internal static void Resume()
        {
            if (--suspended > 0)
                return;
            GameObject[] wake = pending.ToArray();
            pending.Clear();
            foreach (GameObject go in wake)
                if (!go.destroyed && !go.isPrefab && go.activeInHierarchy)
                    WakeObject(go);
        }

        internal static void Added(GameObject go, Component c)
        {
            if (go.isPrefab)
                return;
            live.Add(c);
            if (suspended > 0)
            {
                if (!pending.Contains(go))
                    pending.Add(go);
                return;
            }
            if (c is MonoBehaviour mb && go.activeInHierarchy)
                Wake(mb);
        }

        static void WakeObject(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && go.activeInHierarchy)
                    Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Invoke(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy)
                Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            Messages.Invoke(mb, "OnEnable");
            if (!mb.started && !toStart.Contains(mb))
                toStart.Add(mb);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.isPrefab || go.destroyed)
                return;
            if (active)
            {
                if (suspended == 0)
                    WakeObject(go);
                else if (!pending.Contains(go))
                    pending.Add(go);
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken && mb.enabled)
                        Messages.Invoke(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.gameObject.isPrefab || !mb.gameObject.activeInHierarchy)
                return;
            if (mb.enabled)
                Enable(mb);
            else
                Messages.Invoke(mb, "OnDisable");
        }

        // Host side: the object and its children become a prefab asset, outside the scene, woken only
        // in their clones.
        public static void MarkPrefab(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            root.Collect(tree);
            foreach (GameObject go in tree)
            {
                go.isPrefab = true;
                sceneObjects.Remove(go);
                pending.Remove(go);
                foreach (Component c in go.components)
                    live.Remove(c);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null))
                return;
            // A zero-delay destroy outside a frame happens at once here, whereas Unity always
            // waits until after the current update loop; inside a frame both defer it.
            if (t > 0 || inFrame)
                destroys.Add(new TimedDestroy { obj = obj, time = Time.timeAsDouble + t });
            else
                DestroyNow(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                go.Collect(tree);
                foreach (GameObject g in tree)
                {
                    bool active = g.activeInHierarchy;
                    foreach (Component c in g.components.ToArray())
                        Unload(c, active);
                }
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    sceneObjects.Remove(g);
                }
                if (go.transform.m_Parent != null)
                    go.transform.m_Parent.children.Remove(go.transform);
            }
            else if (obj is Component comp)
            {
                Unload(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.components.Remove(comp);
            }
            else
                obj.destroyed = true;
        }

        static void Unload(Component c, bool active)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.enabled)
                    Messages.Invoke(mb, "OnDisable");
                Messages.Invoke(mb, "OnDestroy");
                mb.StopAllCoroutines();
            }
            c.destroyed = true;
            live.Remove(c);
        }

        internal static void LoadScene(string name, Action build)
        {
            // Outside a frame the scene is torn down and rebuilt before this call returns, whereas
            // Unity's LoadScene finishes only in the next frame.
            if (inFrame)
            {
                pendingScene = name;
                return;
            }
            foreach (GameObject go in sceneObjects.ToArray())
                if (go.transform.parent == null)
                    DestroyNow(go);
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            toStart.Clear();
            Physics.Clear();
            Suspend();
            try
            {
                build();
            }
            finally
            {
                Resume();
            }
        }

        static void Call(MonoBehaviour[] behaviours, string message)
        {
            foreach (MonoBehaviour mb in behaviours)
                if (!mb.destroyed && mb.awoken && mb.started && mb.isActiveAndEnabled)
                    Messages.Invoke(mb, message);
        }

        static MonoBehaviour[] Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in live)
                if (c is MonoBehaviour mb)
                    list.Add(mb);
            return list.ToArray();
        }

        static void RunStarts()
        {
            while (true)
            {
                MonoBehaviour[] ready = toStart.FindAll(mb => mb.destroyed || mb.isActiveAndEnabled).ToArray();
                if (ready.Length == 0)
                    return;
                foreach (MonoBehaviour mb in ready)
                {
                    toStart.Remove(mb);
                    if (mb.destroyed || mb.started)
                        continue;
                    mb.started = true;
                    Messages.Invoke(mb, "Start");
                }
            }
        }

        static void RunCoroutines(bool fixedPhase)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Ready(fixedPhase))
                    c.Step();
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        static void RunInvokes()
        {
            Invocation[] due = invokes.FindAll(i => i.time <= Time.timeAsDouble).ToArray();
            invokes.RemoveAll(i => i.time <= Time.timeAsDouble);
            foreach (Invocation i in due)
                if (!i.owner.destroyed)
                    Messages.Invoke(i.owner, i.method);
        }

        // Runs one frame of the player loop.
        public static void Frame()
        {
            inFrame = true;
            try
            {
                Time.BeginFrame(frameTime);
                RunStarts();
                fixedAccumulator += Time.deltaTime;
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    Call(Behaviours(), "FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                    RunCoroutines(true);
                    Time.inFixedStep = false;
                }
                RunStarts();
                MonoBehaviour[] behaviours = Behaviours();
                Call(behaviours, "Update");
                RunInvokes();
                RunCoroutines(false);
                foreach (Component c in live.ToArray())
                    if (c is IFrameUpdate u && !c.destroyed)
                        u.FrameUpdate();
                Call(behaviours, "LateUpdate");
                Renderer.UpdateVisibility();
                TimedDestroy[] due = destroys.FindAll(d => d.time <= Time.timeAsDouble).ToArray();
                destroys.RemoveAll(d => d.time <= Time.timeAsDouble);
                foreach (TimedDestroy d in due)
                    DestroyNow(d.obj);
            }
            finally
            {
                Time.inFixedStep = false;
                inFrame = false;
            }
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                SceneManagement.SceneManager.LoadScene(s);
            }
        }

        // The application quits: each active behaviour gets OnApplicationQuit.
        public static void Quit()
        {
            // Quitting here neither writes PlayerPrefs nor reaches behaviours that have not
            // started.
            Call(Behaviours(), "OnApplicationQuit");
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        // Runs frames until the given unscaled seconds have passed.
        public static void Seconds(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / frameTime - 1e-4));
        }
    }

    // Engine components that update once a frame after the scripts' Update (animators, agents).
    internal interface IFrameUpdate
    {
        void FrameUpdate();
    }
}
