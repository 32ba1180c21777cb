// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Components forward lookups, tags and messages to their owning GameObject; the internal
    /// OnAdded and OnCloned hooks, which Unity's Component does not have, let the engine adjust a
    /// component after it is added or cloned.
    /// </summary>
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set { if (go != null) go.name = value; else base.name = value; }
        }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

        // Called once the component is on its object, before serialized fields are filled and Awake runs.
        internal virtual void OnAdded() { }

        // Called on a clone made by Instantiate after its fields were copied.
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is only a stored flag: unlike in Unity, changing it sends no OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }
    }
}
