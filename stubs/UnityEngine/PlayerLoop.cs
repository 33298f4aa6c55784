// Not Unity API: the host's side of the Unity stand-in (Unity is the host and is not rebuilt): the host (stubs/Player, tests) sets the Assets folder, opens the first scene and runs the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Each frame, as Unity runs it: scene loads asked for in the last frame take effect; Start for behaviours not yet
    // started; Update on every behaviour of active objects in the loaded scenes; coroutines step; OnGUI;
    // objects passed to Destroy go. The run ends after the frames asked for or when Application.Quit is called:
    // then OnApplicationQuit is sent and every object is destroyed. An exception from a message is logged and the
    // loop goes on. Time moves a fixed 1/60 s a frame; frames are not paced to the clock, so a web request completes
    // after however many frames run in its real time.
    public static class PlayerLoop
    {
        private const float FrameSeconds = 1f / 60;

        private static string assetsPath;
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool quitRequested;

        // The game's Assets folder. Unless set, the first folder named Assets found walking up from the current directory.
        public static string AssetsPath
        {
            get => assetsPath ??= FindAssets();
            set => assetsPath = Path.GetFullPath(value);
        }

        // Makes a new empty scene of this name the only loaded, active one (the host's first scene).
        public static void OpenScene(string sceneName) => SceneManager.Open(sceneName);

        // Runs the given number of frames, then ends the run.
        public static void Run(int frames)
        {
            if (RunFrames(frames))
            {
                End();
            }
        }

        // Runs up to the given number of frames and answers whether the game still runs: after a frame in which
        // Application.Quit was called the run ends and this answers false.
        public static bool RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                RunFrame();
                if (quitRequested)
                {
                    End();
                    return false;
                }
            }
            return true;
        }

        private static string FindAssets()
        {
            for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "Assets");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
            throw new DirectoryNotFoundException("No folder named Assets above " + Directory.GetCurrentDirectory() + "; set PlayerLoop.AssetsPath.");
        }

        private static void RunFrame()
        {
            SceneManager.ApplyPendingLoads();
            Time.Advance(FrameSeconds);
            foreach (MonoBehaviour behaviour in RunningBehaviours().Where(b => !b.started))
            {
                if (IsRunning(behaviour))
                {
                    Awake(behaviour);
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            SendToStarted("Update");
            StepCoroutines();
            SendToStarted("OnGUI");
            FlushDestroyed();
        }

        // Ends the run: OnApplicationQuit to every running behaviour, then every object and scene goes.
        public static void End()
        {
            foreach (MonoBehaviour behaviour in RunningBehaviours())
            {
                Send(behaviour, "OnApplicationQuit");
            }
            SceneManager.CloseAll();
            toDestroy.Clear();
            coroutines.Clear();
            quitRequested = false;
        }

        internal static void Quit() => quitRequested = true;

        // Behaviours on objects active in the loaded scenes.
        private static List<MonoBehaviour> RunningBehaviours() =>
            SceneManager.AllActiveGameObjects()
                .SelectMany(g => g.components.OfType<MonoBehaviour>())
                .ToList();

        // A behaviour may be switched off or destroyed by another one earlier in the same pass.
        private static bool IsRunning(MonoBehaviour behaviour) => behaviour != null && behaviour.gameObject.activeInHierarchy;

        private static void SendToStarted(string message)
        {
            foreach (MonoBehaviour behaviour in RunningBehaviours().Where(b => b.started))
            {
                if (IsRunning(behaviour))
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        // Awake for behaviours of an object that has just become active.
        internal static void AwakeHierarchy(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(false))
            {
                Awake(behaviour);
            }
        }

        internal static void OnDestroyed(MonoBehaviour behaviour)
        {
            coroutines.RemoveAll(c => c.owner == behaviour);
            if (behaviour.awoken)
            {
                Send(behaviour, "OnDestroy");
            }
        }

        internal static void QueueDestroy(Object obj) => toDestroy.Add(obj);

        private static void FlushDestroyed()
        {
            var batch = toDestroy.ToList();
            toDestroy.Clear();
            foreach (Object obj in batch)
            {
                obj.DestroyNow();
            }
        }

        internal static void StartCoroutine(Coroutine coroutine)
        {
            coroutines.Add(coroutine);
            Step(coroutine);
        }

        private static void StepCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    // Unity stops the coroutines of a destroyed or deactivated object.
                    coroutines.Remove(coroutine);
                }
                else if (!(coroutine.routine.Current is IWaitable waitable) || waitable.isDone)
                {
                    Step(coroutine);
                }
            }
        }

        // Runs the routine to its next yield; null waits one frame, a WWW or a request until it is done.
        private static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(coroutine);
            }
        }

        // Sends a MonoBehaviour message and answers whether the behaviour has such a method. Messages may be private and
        // declared on a base class; the most derived declaration is called.
        internal static bool Send(MonoBehaviour behaviour, string methodName)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, methodName)] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }

    // What a coroutine can wait on until it is done.
    internal interface IWaitable
    {
        bool isDone { get; }
    }
}
