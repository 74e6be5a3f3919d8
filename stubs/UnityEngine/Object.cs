// Stand-in for the engine's Object: names, the destroyed-object rule, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;
        readonly int _id = ++_nextId;
        string _name = "";

        /// <summary>True once the object has been destroyed; it then compares equal to null.</summary>
        internal bool Destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public int GetInstanceID() => _id;

        /// <summary>Called on a copy made by Instantiate (an asset right after it is copied; a component
        /// once the references in its tree point at the copies). The copy shares the original's
        /// collections and listeners until it gives itself its own here.</summary>
        internal virtual void OnCopied()
        {
        }

        public override int GetHashCode() => _id;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        public override string ToString() => $"{name} ({GetType().FullName})";

        public static implicit operator bool(Object exists) => !ReferenceEquals(exists, null) && !exists.Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            var xNull = !x;
            var yNull = !y;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>The object goes at the end of the frame (or after t seconds); until then it still exists.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj) => DestroyNow(obj);

        /// <summary>
        /// The flag is ignored in this stub, so an asset is destroyed either way; Unity refuses to
        /// destroy an asset unless allowDestroyingAssets is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyNow(obj);

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    go.DestroyTree();
                    break;
                // In this stub a Transform takes its whole game object and children with it; Unity
                // does not destroy a Transform and logs an error telling the caller to destroy the
                // game object instead.
                case Transform t:
                    t.gameObject.DestroyTree();
                    break;
                case Component c:
                    c.gameObject.RemoveComponent(c);
                    break;
                default:
                    obj.Destroyed = true;
                    break;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go)
            {
                // A child object marks its root here, so the whole tree survives; Unity only
                // accepts root objects or components on them and logs a warning for others.
                go.transform.root.gameObject.DontDestroy = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            var all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);

        /// <summary>
        /// Only active game objects and their components are searched in this stub; Unity also
        /// returns other loaded objects, such as ScriptableObject instances, when the type asks for
        /// them.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineLoop.GameObjects.ToArray())
            {
                if (!go || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (var c in go.Components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, (position, rotation));

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, (position, rotation));

        public static Object Instantiate(Object original) => Clone(original, null, false, null);

        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, false, (position, rotation));

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, false, (position, rotation));

        /// <summary>A deep copy: a GameObject comes back with its whole tree and components, and
        /// references inside the tree point at the copies. The copy is placed (parent, then world
        /// position and rotation) before it wakes, so Awake sees it in place and a copy under an
        /// inactive parent does not wake.</summary>
        static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? place)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)original.MemberwiseClone();
                copy.Rename(original.name + "(Clone)");
                copy.OnCopied();
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var root = CloneTree(source, out var map);
            if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
            }
            if (place != null)
            {
                root.transform.position = place.Value.position;
                root.transform.rotation = place.Value.rotation;
            }
            if (root.activeInHierarchy)
            {
                root.Activate(true);
            }
            return map[original];
        }

        void Rename(string newName)
        {
            _name = newName;
        }

        static GameObject CloneTree(GameObject source, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(new ReferenceComparer());
            var root = CopyObjects(source.transform, null, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Value is Component c && !(c is Transform))
                {
                    Remap(c, map);
                    c.OnCopied();
                }
            }
            return root;
        }

        static GameObject CopyObjects(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source is RectTransform, source.gameObject.IsPlaceholder);
            go.SetActiveSilently(source.gameObject.activeSelf);
            go.tag = source.gameObject.tag;
            go.layer = source.gameObject.layer;
            map[source.gameObject] = go;
            map[source] = go.transform;
            go.transform.CopyLocal(source);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            foreach (var c in source.gameObject.Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                // MemberwiseClone copies every field, private and non-serialized ones too, and
                // leaves the copy sharing reference-type values other than those remapped below;
                // Unity's Instantiate copies only serialized fields, gives serialized collections
                // their own copies, and leaves other fields at their initial values.
                var copy = (Component)c.MemberwiseClone();
                copy.Destroyed = false;
                copy.Rebind(go);
                map[c] = copy;
                go.AttachCopy(copy);
            }
            for (var i = 0; i < source.childCount; i++)
            {
                CopyObjects(source.GetChild(i), go.transform, map);
            }
            return go;
        }

        static void Remap(Component copy, Dictionary<Object, Object> map)
        {
            for (var type = copy.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(copy);
                    if (value is Object o && map.TryGetValue(o, out var mapped))
                    {
                        f.SetValue(copy, mapped);
                    }
                    else if (value is Events.UnityEventBase && value.GetType().GetConstructor(Type.EmptyTypes) != null)
                    {
                        // Listeners added at run time are not part of the object: the copy's event starts empty.
                        f.SetValue(copy, Activator.CreateInstance(value.GetType()));
                    }
                    else if (value is IList list && !(value is string) && IsObjectList(f.FieldType))
                    {
                        var fresh = f.FieldType.IsArray ? (IList)Array.CreateInstance(f.FieldType.GetElementType(), list.Count) : (IList)Activator.CreateInstance(f.FieldType);
                        for (var i = 0; i < list.Count; i++)
                        {
                            var item = list[i] is Object io && map.TryGetValue(io, out var m) ? m : list[i];
                            if (f.FieldType.IsArray)
                            {
                                fresh[i] = item;
                            }
                            else
                            {
                                fresh.Add(item);
                            }
                        }
                        f.SetValue(copy, fresh);
                    }
                }
            }
        }

        static bool IsObjectList(Type t)
        {
            var element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            return element != null && typeof(Object).IsAssignableFrom(element);
        }

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object x, Object y) => ReferenceEquals(x, y);
            public int GetHashCode(Object o) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
        }
    }
}
