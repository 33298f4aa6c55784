// Stand-in for Unity's scenes (Unity is the host and is not rebuilt): a scene is a name and the root objects code created in it; engine scene content is not written.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name => data.name;

        public GameObject[] GetRootGameObjects() => data.roots.ToArray();
    }

    // As in Unity, a load takes effect at the start of the next frame; Additive keeps the active scene.
    public static class SceneManager
    {
        private static readonly List<SceneData> loaded = new List<SceneData>();
        private static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();
        private static readonly SceneData dontDestroyOnLoad = new SceneData("DontDestroyOnLoad");
        private static SceneData active;

        public static Scene GetActiveScene() => new Scene(Active);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add((sceneName, mode));

        // Unity always has an active scene; before the host opens one it is an untitled scene.
        private static SceneData Active
        {
            get
            {
                if (active == null)
                {
                    Open("");
                }
                return active;
            }
        }

        // Makes a new scene the only loaded one; the objects of the others are destroyed, except DontDestroyOnLoad ones.
        internal static void Open(string sceneName)
        {
            foreach (GameObject root in loaded.SelectMany(scene => scene.roots).ToList())
            {
                root.DestroyNow();
            }
            loaded.Clear();
            active = new SceneData(sceneName);
            loaded.Add(active);
        }

        // Destroys every object, DontDestroyOnLoad ones too, and forgets every scene and pending load.
        internal static void CloseAll()
        {
            foreach (GameObject root in AllRoots())
            {
                root.DestroyNow();
            }
            pending.Clear();
            loaded.Clear();
            active = null;
        }

        internal static void ApplyPendingLoads()
        {
            var loads = pending.ToList();
            pending.Clear();
            foreach ((string sceneName, LoadSceneMode mode) in loads)
            {
                if (mode == LoadSceneMode.Single)
                {
                    Open(sceneName);
                }
                else
                {
                    loaded.Add(new SceneData(sceneName));
                }
            }
        }

        internal static void AddRoot(GameObject gameObject) => AddRoot(gameObject, Active);

        internal static void AddRoot(GameObject gameObject, SceneData scene)
        {
            gameObject.rootScene = scene;
            scene.roots.Add(gameObject);
        }

        internal static void RemoveRoot(GameObject gameObject)
        {
            gameObject.rootScene?.roots.Remove(gameObject);
            gameObject.rootScene = null;
        }

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            RemoveRoot(root);
            AddRoot(root, dontDestroyOnLoad);
        }

        internal static IEnumerable<GameObject> AllRoots() =>
            loaded.Append(dontDestroyOnLoad).SelectMany(scene => scene.roots).ToList();

        // Every object active in the hierarchy, depth first in child order.
        internal static IEnumerable<GameObject> AllActiveGameObjects()
        {
            var found = new List<GameObject>();
            foreach (GameObject root in AllRoots())
            {
                CollectActive(root, found);
            }
            return found;
        }

        private static void CollectActive(GameObject gameObject, List<GameObject> found)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            found.Add(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                CollectActive(child.gameObject, found);
            }
        }
    }

    internal sealed class SceneData
    {
        public readonly string name;
        public readonly List<GameObject> roots = new List<GameObject>();

        public SceneData(string name) { this.name = name; }
    }
}
