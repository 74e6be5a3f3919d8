// Stand-in for ILRuntime.Redstone's engine-object lookup used to bind entities to scene objects.
using UnityEngine;

namespace ILRuntime.Redstone
{
    /// <summary>Finds the engine objects that entities bind to, by the objects' names.</summary>
    public static class ILRSObjectRegistry
    {
        /// <summary>The active scene object named id, or null.</summary>
        public static GameObject GetByID(string id)
        {
            return string.IsNullOrWhiteSpace(id) ? null : GameObject.Find(id);
        }

        /// <summary>
        /// Follows the names as a path below root: each name a child of the previous object, or,
        /// when recursive, any descendant of it. Null when a step is missing.
        /// </summary>
        public static GameObject GetByName(GameObject root, string[] names, bool recursive)
        {
            if (!root || names == null)
            {
                return null;
            }
            var current = root.transform;
            foreach (var name in names)
            {
                current = recursive ? FindDescendant(current, name) : current.Find(name);
                if (current == null)
                {
                    return null;
                }
            }
            return current.gameObject;
        }

        static Transform FindDescendant(Transform parent, string name)
        {
            for (var i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                var found = FindDescendant(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
