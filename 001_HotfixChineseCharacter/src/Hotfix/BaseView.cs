/*
 * Base for view wrappers holding a ViewBinder, a Transform and a GameObject, with static helpers
 * that resolve scene objects by slash-separated path. A lookup without a root first tries
 * GameObject.Find on an absolute path, which sees only active objects. If that fails it falls back
 * to FindInactive, which walks the active scene's root objects and their children by name. Each
 * lookup logs an error and returns null or default when the path does not resolve.
 */
using System;
using App.Common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using UnityEngine.SceneManagement;
using App.Main;
using XPI;

namespace Hotfix
{
    public class BaseView
    {

        public ViewBinder binder;

        public Transform transform;
        public GameObject gameObject;
        /// <summary>
        /// Hook for locating child objects; BaseWidget's constructor and WindowView.Setup both call
        /// it.
        /// </summary>
        protected virtual void InitFinder() { }

        /// <summary>
        /// With a root, the path is relative to it through Transform.Find. Without one, the leading
        /// slash anchors the path at the scene root.
        /// </summary>
        protected static GameObject FindObject(string path, Transform root = null)
        {
            if (root != null)
            {
                Transform trans = root.Find(path);
                if (trans != null && trans.gameObject != null)
                {
                    return trans.gameObject;
                }
                Log.Error("can't not find: " + path);
                return null;
            }

            GameObject obj = GameObject.Find("/" + path);
            if (obj == null)
            {
                var trans = FindInactive(path);
                obj = trans?.gameObject;
            }
            if (obj != null)
            {
                return obj.gameObject;
            }

            Log.Error("can't not find: " + path);
            return null;
        }
        /// <summary>
        /// Logs only when the path is missing; an object that is found but lacks component T
        /// returns null without logging.
        /// </summary>
        protected static T FindWidget<T>(Transform root, string path)
        {
            Transform trans = root.Find(path);
            if (trans != null && trans.gameObject != null)
            {
                return trans.gameObject.GetComponent<T>();
            }

            Log.Error("can't not find: " + path);
            return default(T);
        }

        protected static T FindObject<T>(string path) where T : UnityEngine.Object
        {
            UnityEngine.GameObject obj = GameObject.Find("/" + path);
            if (obj == null)
            {
                var trans = FindInactive(path);
                obj = trans?.gameObject;
            }
            if (obj != null)
            {
                return obj.GetComponent<T>();
            }
            Log.Error("can't not find: " + path);
            return default(T);
        }

        /// <summary>
        /// Example: "Canvas/Panel/Button" splits into three names. The first root object named
        /// Canvas is picked, then Panel is found under it and Button under Panel. Transform.Find
        /// also returns inactive children, which is why this works where GameObject.Find does not;
        /// any missing segment returns null.
        /// </summary>
        protected static Transform FindInactive(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            string[] paths = path.Split('/');
            var roots = SceneManager.GetActiveScene().GetRootGameObjects();
            Transform t = null;
            for (int i = 0; i < roots.Length; ++i)
            {
                if (roots[i].name == paths[0])
                {
                    t = roots[i].transform;
                    break;
                }
            }

            if (t == null)
            {
                return null;
            }

            var temp = t;
            for (int i = 1; i < paths.Length; ++i)
            {
                var child = temp.Find(paths[i]);

                if (child == null)
                {
                    return null;
                }

                temp = child;
            }

            return temp;
        }
    }

}
