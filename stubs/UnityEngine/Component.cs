// Stand-in for Unity's Component, Behaviour and MonoBehaviour (Unity is the host and is not rebuilt): parts of a GameObject; behaviours receive the player loop's messages.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        // A component is named after its GameObject, as in Unity.
        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        // Calls the named parameterless method on every MonoBehaviour of this GameObject.
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                received |= PlayerLoop.Send(behaviour, methodName);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // A shallow copy for Instantiate, pointed at the new GameObject.
        internal virtual Component CloneFor(GameObject owner)
        {
            var copy = (Component)ShallowCopy();
            copy.gameObject = owner;
            return copy;
        }

        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            if (this is MonoBehaviour behaviour)
            {
                PlayerLoop.OnDestroyed(behaviour);
            }
            if (!(this is Transform))
            {
                gameObject.components.Remove(this);
            }
            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        // Player loop bookkeeping: Awake and Start run once each.
        internal bool awoken;
        internal bool started;

        // A copy gets its own Awake and Start.
        internal override Component CloneFor(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CloneFor(owner);
            copy.awoken = false;
            copy.started = false;
            return copy;
        }

        // Runs the routine at once up to its first yield; the player loop steps it every frame after Update.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            PlayerLoop.StartCoroutine(coroutine);
            return coroutine;
        }
    }

    // A running routine; what it last yielded decides when it goes on.
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }
}
