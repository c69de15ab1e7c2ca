// Stand-in for the Unity engine's player loop: one scene of objects, frames of 0.02 s that run
// Start, FixedUpdate, triggers, Update, coroutines and tweens, scene loads at the end of a frame,
// the prefabs that Resources serves, and a synchronization context that runs await continuations
// in the frame loop. The player (stubs/Player) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float DeltaTime = 0.02f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly FrameContext context = new FrameContext();
        static string pendingScene;

        /// <summary>
        /// The scenes by name, each a builder that makes the scene's objects.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static int frameCount { get; private set; }
        public static float time { get; private set; }
        public static string activeScene { get; private set; }
        public static string resourcesFolder { get; private set; }

        /// <summary>
        /// Empties the scene and every stand-in's state. PlayerPrefs are kept in playerPrefsFile;
        /// Resources are read from resourcesFolder, by default the Resources folder beside the
        /// build. Continuations of awaits made on this thread run in the frame loop from now on.
        /// </summary>
        public static void Reset(string playerPrefsFile, string resources = null)
        {
            roots.Clear();
            coroutines.Clear();
            prefabs.Clear();
            scenes.Clear();
            posted.Clear();
            pendingScene = null;
            activeScene = null;
            frameCount = 0;
            time = 0;
            resourcesFolder = resources ?? Path.Combine(AppContext.BaseDirectory, "Resources");
            PlayerPrefs.Open(playerPrefsFile);
            Resources.UnloadUnusedAssets();
            Input.SetMouseButton(0, false);
            Input.mousePosition = Vector3.zero;
            Handheld.vibrations = 0;
            Physics.touching.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            SceneManager.Clear();
            com.wonder.unionsdk.UnionSdkUtils.Clear();
            com.yw.csjsdklib.Unity2Android.Clear();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>
        /// Makes root a prefab that Resources.Load and LoadAsync find under path: it leaves the
        /// scene and gets no messages; Instantiate copies it.
        /// </summary>
        public static void AddPrefab(string path, GameObject root)
        {
            roots.Remove(root);
            prefabs[path] = root;
        }

        /// <summary>
        /// Runs action at the start of the next frame. Safe from any thread.
        /// </summary>
        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        public static IEnumerable<GameObject> Roots()
        {
            return roots.ToArray();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frameCount++;
            time = frameCount * DeltaTime;
            for (int i = posted.Count; i > 0 && posted.TryDequeue(out Action action); i--)
            {
                Guard(action);
            }
            List<MonoBehaviour> behaviours = ActiveObjects().SelectMany(go => go.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.started))
            {
                if (Alive(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Run(behaviours, "FixedUpdate");
            Physics.StepTriggers();
            Run(behaviours, "Update");
            foreach (Coroutine routine in coroutines.ToArray())
            {
                if (!routine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(routine);
                }
                else if (!routine.done && IsReady(routine))
                {
                    Step(routine);
                }
            }
            DG.Tweening.DOTween.Update(DeltaTime);
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the named scene and raises
        /// sceneLoaded. Start runs on the next frame.
        /// </summary>
        public static void LoadSceneNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in roots.Where(root => !root.keep).ToArray())
            {
                roots.Remove(root);
                MarkDestroyed(root);
            }
            activeScene = name;
            build();
            SceneManager.RaiseLoaded(new Scene(name));
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            var found = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
            {
                AddActive(root, found);
            }
            return found;
        }

        static void AddActive(GameObject go, List<GameObject> found)
        {
            if (go.activeSelf && !go.destroyed)
            {
                found.Add(go);
                foreach (Transform child in go.transform.children.ToArray())
                {
                    AddActive(child.gameObject, found);
                }
            }
        }

        static bool Alive(Behaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void Run(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Alive(behaviour))
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>
        /// Calls a message method, private ones and those of base classes included, and logs what
        /// it throws. Returns false when the component has no such method.
        /// </summary>
        internal static bool Send(Component component, string name, params object[] args)
        {
            MethodInfo method = FindMethod(component.GetType(), name, args.Length);
            if (method == null)
            {
                return false;
            }
            Guard(() => method.Invoke(component, args));
            return true;
        }

        internal static bool Message(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            {
                received |= (value != null && Send(behaviour, name, value)) || Send(behaviour, name);
            }
            return received;
        }

        static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            if (!methods.TryGetValue((type, name, parameterCount), out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
                }
                methods[(type, name, parameterCount)] = found;
            }
            return found;
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception error)
            {
                Debug.LogException(error is TargetInvocationException && error.InnerException != null ? error.InnerException : error);
            }
        }

        /// <summary>
        /// Runs the routine up to its first yield, as the engine does.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static bool IsReady(Coroutine routine)
        {
            if (frameCount < routine.resumeFrame)
            {
                return false;
            }
            switch (routine.waitFor)
            {
                case WaitForSeconds _:
                    return time >= routine.resumeTime - 0.0001f;
                case AsyncOperation operation:
                    return operation.isDone;
                case Coroutine other:
                    return other.done || !coroutines.Contains(other);
                default:
                    return true;
            }
        }

        static void Step(Coroutine routine)
        {
            while (routine.stack.Count > 0)
            {
                IEnumerator top = routine.stack.Peek();
                bool moved = false;
                Guard(() => moved = top.MoveNext());
                if (!moved)
                {
                    routine.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    routine.stack.Push(nested);
                    continue;
                }
                routine.waitFor = top.Current;
                routine.resumeFrame = frameCount + 1;
                if (top.Current is WaitForSeconds wait)
                {
                    routine.resumeTime = time + wait.seconds;
                }
                return;
            }
            routine.done = true;
            coroutines.Remove(routine);
        }

        /// <summary>
        /// Runs await continuations in the frame loop; an async void method's exception reaches
        /// the log there instead of ending the process.
        /// </summary>
        sealed class FrameContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state)
            {
                Engine.Post(() => callback(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
