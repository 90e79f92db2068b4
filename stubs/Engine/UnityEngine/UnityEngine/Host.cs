// Stand-in only: the hooks by which Player/ and the tests drive the engine stand-in (Unity's player loop is not here).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static double lastStep = -1;
        static float fixedAccumulator;
        static string persistentDataPath;

        // buildRoots creates the scene's root objects (new GameObject(name) + AddComponent<T>()); during it,
        // Awake/OnEnable are held back until all roots exist and placeholders are wired.
        public static void RegisterScene(string sceneName, Action buildRoots)
        {
            SceneManager.scenes[sceneName] = buildRoots;
        }

        // One frame: posted actions, pending scene load, Start, FixedUpdate, Update, coroutines, Invoke timers,
        // LateUpdate, the Frame event, destroys. Time advances by real elapsed time.
        public static void Step()
        {
            double now = clock.Elapsed.TotalSeconds;
            float dt = lastStep < 0 ? 0f : (float)Math.Min(now - lastStep, 1.0 / 3.0);
            lastStep = now;
            Time.frameCount++;
            Time.s_UnscaledDeltaTime = dt;
            Time.s_UnscaledTime += dt;
            Time.s_DeltaTime = dt * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;
            Input.BeginFrame();

            int count = posted.Count;
            Action action;
            while (count-- > 0 && posted.TryDequeue(out action))
            {
                Run(action);
            }
            SceneManager.RunPending();

            Lifecycle.RunPass("Start", true);
            fixedAccumulator += Time.s_DeltaTime;
            for (int n = 0; fixedAccumulator >= Time.fixedDeltaTime && n < 10; n++)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.inFixedUpdate = true;
                try
                {
                    Lifecycle.RunPass("FixedUpdate", false);
                }
                finally
                {
                    Time.inFixedUpdate = false;
                }
            }
            if (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator = 0f;
            }
            Lifecycle.RunPass("Update", false);
            Scheduler.RunCoroutines();
            Scheduler.RunInvokes();
            Lifecycle.RunPass("LateUpdate", false);
            Action frame = Frame;
            if (frame != null)
            {
                Run(frame);
            }
            Scheduler.RunDestroys();
            Input.EndFrame();
        }

        static void Run(Action action)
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

        // Step at about 60 fps in real time until done() or the time is up; returns done().
        public static bool RunUntil(Func<bool> done, float seconds)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                if (sw.Elapsed.TotalSeconds >= seconds)
                {
                    return done();
                }
                double start = sw.Elapsed.TotalMilliseconds;
                Step();
                int rest = (int)(1000.0 / 60.0 - (sw.Elapsed.TotalMilliseconds - start));
                if (rest > 0)
                {
                    Thread.Sleep(rest);
                }
            }
            return true;
        }

        public static void RunFor(float seconds)
        {
            RunUntil(() => false, seconds);
        }

        // Thread-safe; runs on the loop's thread at the next Step.
        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        // The same, for a socket or request started at the given Generation: dropped if a Reset came since.
        public static void Post(Action action, int generation)
        {
            posted.Enqueue(() =>
            {
                if (generation == Generation)
                {
                    action();
                }
            });
        }

        // Raised once per Step on the loop's thread.
        public static event Action Frame;

        public static bool QuitRequested { get; internal set; }

        // Counts Resets: a socket or request of a run before one drops what it posts late (the program it served is gone).
        public static int Generation { get; private set; }

        // Tests: destroys every object, clears pending work, keeps registered scenes.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (ReferenceEquals(go.m_Transform.m_Parent, null))
                {
                    Lifecycle.DestroyNow(go);
                }
            }
            GameObject.all.Clear();
            Lifecycle.behaviours.Clear();
            Lifecycle.pending.Clear();
            Lifecycle.building = false;
            Scheduler.Clear();
            Action ignored;
            while (posted.TryDequeue(out ignored))
            {
            }
            SceneManager.Reset();
            Resources.Clear();
            Input.Clear();
            PlayerPrefs.Unload();
            Time.Reset();
            lastStep = -1;
            fixedAccumulator = 0f;
            QuitRequested = false;
            Generation++;
        }

        // Live root objects of the scene (and those kept by DontDestroyOnLoad).
        public static IEnumerable<GameObject> Roots
        {
            get
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (GameObject go in GameObject.all)
                {
                    if (!go.m_Destroyed && !go.isAsset && ReferenceEquals(go.m_Transform.m_Parent, null))
                    {
                        roots.Add(go);
                    }
                }
                return roots;
            }
        }

        // Where PlayerPrefs' file lives (Application.persistentDataPath).
        public static string PersistentDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(persistentDataPath))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    persistentDataPath = Path.Combine(string.IsNullOrEmpty(home) ? Path.GetTempPath() : home, "QuizTayo");
                }
                return persistentDataPath;
            }
            set
            {
                persistentDataPath = value;
                PlayerPrefs.Unload();
            }
        }

        // Stand-in extras for Player's typed touches: a button (e.g. "Cancel") or key held down during the next Step.
        public static void PressButton(string buttonName)
        {
            Input.Press(buttonName);
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key.ToString());
        }

        // Stand-in extra: the app goes to the background (true) or comes back (false): OnApplicationPause on the live scripts.
        public static void Pause(bool paused)
        {
            Lifecycle.RunPass("OnApplicationPause", false, paused);
        }
    }
}
