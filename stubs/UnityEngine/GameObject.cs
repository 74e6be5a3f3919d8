// Stand-in for the engine's GameObject: components, activation and lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        bool _activeSelf = true;

        /// <summary>Made from an asset that has no file here: Find and GetComponent make what is asked for.</summary>
        internal bool IsPlaceholder;
        /// <summary>An asset (a loaded prefab) is outside the scene: it is not found, updated or woken.</summary>
        internal bool IsAsset;
        internal bool DontDestroy;

        /// <summary>
        /// Any string is taken and compared as it is; Unity's tag setter reports an error for a tag
        /// that is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, false)
        {
            foreach (var type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, bool rect, bool placeholder, bool asset = false)
        {
            this.name = name;
            IsPlaceholder = placeholder;
            IsAsset = asset;
            transform = rect ? new RectTransform() : new Transform();
            transform.Rebind(this);
            Components.Add(transform);
            if (!asset)
            {
                EngineLoop.GameObjects.Add(this);
            }
        }

        /// <summary>A blank prefab standing for art that has no file here.</summary>
        public static GameObject CreatePlaceholderAsset(string name) => new GameObject(name, true, true, true);

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => !Destroyed && !IsAsset && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool isStatic { get; set; }

        public void SetActive(bool value)
        {
            // A destroyed object returns quietly here, while in Unity using a destroyed GameObject
            // throws a MissingReferenceException.
            if (_activeSelf == value || Destroyed)
            {
                return;
            }
            var parentActive = !IsAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
            _activeSelf = value;
            if (parentActive)
            {
                Propagate(value);
            }
        }

        internal void SetActiveSilently(bool value)
        {
            _activeSelf = value;
        }

        /// <summary>Sends Awake/OnEnable or OnDisable down the tree as its active state in the hierarchy changes.</summary>
        internal void Activate(bool on)
        {
            if (_activeSelf)
            {
                Propagate(on);
            }
        }

        /// <summary>Activate without the check of the object's own flag, for SetActive, which has just changed it.</summary>
        void Propagate(bool on)
        {
            foreach (var c in Components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    if (on)
                    {
                        b.Wake();
                    }
                    else
                    {
                        b.Sleep(true);
                    }
                }
            }
            foreach (var child in transform.Children.ToArray())
            {
                child.gameObject.Activate(on);
            }
        }

        /// <summary>
        /// A tag that is not defined is simply false here; Unity's CompareTag reports an error for
        /// it.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform))
                {
                    var rect = new RectTransform();
                    rect.Rebind(this);
                    rect.TakeOver(transform);
                    Components[Components.IndexOf(transform)] = rect;
                    transform = rect;
                }
                return transform;
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.Rebind(this);
            Components.Add(component);
            if (component is MonoBehaviour b)
            {
                EngineLoop.Behaviours.Add(b);
                if (activeInHierarchy)
                {
                    b.Wake();
                }
            }
            return component;
        }

        internal void AttachCopy(Component copy)
        {
            Components.Add(copy);
            if (copy is MonoBehaviour b)
            {
                b.ResetLifeCycle();
                EngineLoop.Behaviours.Add(b);
            }
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                b.Sleep(true);
                b.CallDestroy();
                EngineLoop.Behaviours.Remove(b);
            }
            c.Destroyed = true;
            Components.Remove(c);
        }

        internal void DestroyTree()
        {
            if (Destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                Activate(false);
            }
            foreach (var child in transform.Children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (var c in Components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    b.CallDestroy();
                    EngineLoop.Behaviours.Remove(b);
                }
                c.Destroyed = true;
            }
            // Marked first, so that leaving an inactive parent does not wake the object again.
            Destroyed = true;
            transform.SetParent(null, false);
            EngineLoop.GameObjects.Remove(this);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            if (IsPlaceholder && typeof(Component).IsAssignableFrom(type))
            {
                var concrete = type.IsAbstract ? ConcreteKind(type) : type;
                return concrete == null ? null : AddComponent(concrete);
            }
            return null;
        }

        static readonly Dictionary<Type, Type> _concreteKinds = new Dictionary<Type, Type>();

        /// <summary>An abstract kind (TMP_Text, Renderer ...) is answered with its first concrete kind, looked up once.</summary>
        static Type ConcreteKind(Type type)
        {
            if (!_concreteKinds.TryGetValue(type, out var concrete))
            {
                concrete = Array.Find(type.Assembly.GetTypes(), t => !t.IsAbstract && type.IsAssignableFrom(t));
                _concreteKinds[type] = concrete;
            }
            return concrete;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in Components)
            {
                if (c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null && !(component is Object o && !o);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in Components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component[] GetComponents(Type type) => GetComponents<Component>().FindAll(type);

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            if (all.Length > 0)
            {
                return all[0];
            }
            return IsPlaceholder ? GetComponent<T>() : default;
        }

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : IsPlaceholder ? GetComponent(type) : null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            Collect(this, includeInactive, results);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => GetComponentsInChildren<Component>(includeInactive).FindAll(type);

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (var c in go.Components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (var child in go.transform.Children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (var c in t.gameObject.Components)
                {
                    if (c is T found)
                    {
                        return found;
                    }
                }
            }
            return IsPlaceholder ? GetComponent<T>() : default;
        }

        public Component GetComponentInParent(Type type)
        {
            // This overload also searches inactive objects, unlike the generic one with its
            // default; Unity's GetComponentInParent(Type) skips inactive objects.
            for (var t = transform; t != null; t = t.parent)
            {
                foreach (var c in t.gameObject.Components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    found.AddRange(t.gameObject.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        /// <summary>Finds an active object by name, or by a path from a root ("/a/b").</summary>
        public static GameObject Find(string name)
        {
            var path = name.TrimStart('/');
            var slash = path.IndexOf('/');
            var rootName = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in EngineLoop.GameObjects.ToArray())
            {
                if (!go || !go.activeInHierarchy)
                {
                    continue;
                }
                if (slash < 0 && !name.StartsWith("/") && go.name == name)
                {
                    return go;
                }
                if (go.transform.parent == null && go.name == rootName)
                {
                    var found = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
            }
            // A scene loaded from a bundle has no content here: its objects are blank placeholders.
            if (SceneManagement.SceneManager.GetActiveScene().FromBundle && rootName.Length > 0)
            {
                var root = new GameObject(rootName, true, true);
                return slash < 0 ? root : root.transform.Find(path.Substring(slash + 1)).gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag)
        {
            var all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here; Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.GameObjects.FindAll(go => go && go.activeInHierarchy && go.tag == tag).ToArray();
    }

    static class ComponentArrays
    {
        public static Component[] FindAll(this Component[] all, Type type) => Array.FindAll(all, type.IsInstanceOfType);
    }
}
