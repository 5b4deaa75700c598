// Stand-in for the Unity engine (UnityEngine.GameObject): components, active state, tags and Find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal Transform _transform;
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal bool _activeSelf = true;
        [NonSerialized] internal Host.SceneData _scene;     // set on roots only
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            Host.RegisterRoot(this);
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool _) { this.name = name; _transform = new Transform(); Attach(_transform); }

        internal void Attach(Component c) { c._gameObject = this; _components.Add(c); }

        public GameObject gameObject => this;
        public Transform transform => _transform;
        public Scene scene => new Scene(transform.root.gameObject._scene);
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && !_destroyed && (_transform._parent != null ? _transform._parent.gameObject.activeInHierarchy : _scene != null && _scene.loaded);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool before = activeInHierarchy;
            _activeSelf = value;
            Host.ActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Host.AddComponent(this, type);

        internal IEnumerable<Component> Live => _components.Where(c => Alive(c));
        public T GetComponent<T>() => Live.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => Live.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => Live.OfType<T>().ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in _transform._children.ToArray())
                foreach (var go in child.gameObject.Tree(includeInactive)) yield return go;
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.Live.OfType<T>()).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.Live.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Ancestors()
        {
            for (var t = _transform; t != null; t = t._parent) yield return t.gameObject;
        }
        public T GetComponentInParent<T>() => Ancestors().Where(g => g.activeInHierarchy).SelectMany(g => g.Live.OfType<T>()).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive) => Ancestors().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.Live.OfType<T>()).ToArray();

        public void SendMessage(string methodName, object value)
        {
            bool found = false;
            foreach (var mb in Live.OfType<MonoBehaviour>().ToArray())
                found |= Host.Messages.Send(mb, methodName, value);
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (var root in Host.Roots(false))
                foreach (var go in root.Tree(false))
                    if (name.Contains('/') ? go.Path().EndsWith(name.TrimStart('/')) : go.name == name) return go;
            return null;
        }
        internal string Path() => _transform._parent == null ? name : _transform._parent.gameObject.Path() + "/" + name;
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// Any tag string is matched here. A tag that no object carries gives an empty array, or
        /// null from FindGameObjectWithTag. Unity instead throws a UnityException when the tag is
        /// not defined in the tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.Roots(false).SelectMany(r => r.Tree(false)).Where(g => g.tag == tag).ToArray();
    }
}
