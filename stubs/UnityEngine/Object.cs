// Stand-in for Unity's Object and GameObject (Unity is the host and is not rebuilt): named objects, a real hierarchy of game objects holding components.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";

        // Set when Destroy takes effect; a destroyed object then compares equal to null, as in Unity.
        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Copies a GameObject with its whole hierarchy and components into the active scene. Unity throws for a null original; so does this.
        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (!(original is GameObject gameObject))
            {
                throw new NotSupportedException("The stand-in copies GameObjects only.");
            }
            return (T)(Object)gameObject.CloneHierarchy(null);
        }

        // Destruction is delayed until the end of the current frame, as in Unity.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                PlayerLoop.QueueDestroy(obj);
            }
        }

        // Moves the object's root GameObject into the scene that survives scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target is Component component ? component.gameObject : target as GameObject;
            if (gameObject != null)
            {
                SceneManager.MoveToDontDestroyOnLoad(gameObject.transform.root.gameObject);
            }
        }

        // The first such component on an object active in a loaded scene.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in SceneManager.AllActiveGameObjects())
            {
                T found = gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        // Called when destruction takes effect.
        internal virtual void DestroyNow()
        {
            destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool selfActive = true;

        // The scene this object is a root of; children belong to the scene of their root.
        internal SceneData rootScene;

        public GameObject(string name)
        {
            this.name = name;
            AttachComponent(new Transform());
            SceneManager.AddRoot(this);
        }

        private GameObject(string name, bool active)
        {
            this.name = name;
            selfActive = active;
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf => selfActive;

        public bool activeInHierarchy => selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            selfActive = value;
            if (!wasActive && activeInHierarchy)
            {
                PlayerLoop.AwakeHierarchy(this);
            }
        }

        // Awake runs at once when the object is active in the hierarchy, as in Unity.
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            AttachComponent(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                PlayerLoop.Awake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        // Components of this object and its descendants that are active in the hierarchy.
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        internal T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject gameObject, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                return;
            }
            found.AddRange(gameObject.components.OfType<T>());
            foreach (Transform child in gameObject.transform.children)
            {
                CollectInChildren(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        // Active objects only, over every loaded scene; a name with '/' is a path from a root object.
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split('/');
                foreach (GameObject root in SceneManager.AllRoots().Where(r => r.activeSelf && r.name == parts[0]))
                {
                    Transform found = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            return SceneManager.AllActiveGameObjects().FirstOrDefault(g => g.name == name);
        }

        internal void AttachComponent(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        // Unity names the copy "<name>(Clone)"; children keep their names.
        internal GameObject CloneHierarchy(Transform parent)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name, selfActive);
            foreach (Component component in components)
            {
                Component componentCopy = component.CloneFor(copy);
                copy.components.Add(componentCopy);
            }
            Transform copyTransform = copy.transform;
            copyTransform.ResetHierarchyLinks();
            if (parent == null)
            {
                SceneManager.AddRoot(copy);
            }
            else
            {
                copyTransform.AttachTo(parent);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CloneHierarchy(copyTransform);
            }
            if (parent == null && copy.activeInHierarchy)
            {
                PlayerLoop.AwakeHierarchy(copy);
            }
            return copy;
        }

        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.DestroyNow();
            }
            transform.Detach();
            SceneManager.RemoveRoot(this);
            foreach (Component component in components.ToList())
            {
                component.DestroyNow();
            }
            base.DestroyNow();
        }
    }
}
