// Stand-in for the shell's effect system: effect prefabs load through the resource service and are
// placed under their holders; particles are not simulated, so playing shows nothing but the objects.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using XPI;
using Object = UnityEngine.Object;

namespace App.Main
{
    /// <summary>Loads effect prefabs and drives the EffectHolders found by name under a root.</summary>
    public static class EffectManager
    {
        static Res.IResourceManager _res;

        public static void Init(Res.IResourceManager res)
        {
            _res = res;
        }

        public static void ClearUp()
        {
            _res = null;
        }

        /// <summary>Instantiates the effect at address under parent (the scene root when null).</summary>
        public static Transform Load(string address, Transform parent = null)
        {
            var prefab = LoadPrefab(address);
            var instance = parent != null ? Object.Instantiate(prefab, parent, false) : Object.Instantiate(prefab);
            var identity = instance.GetComponent<EffectIdentity>() ?? instance.AddComponent<EffectIdentity>();
            identity.Address = address;
            return instance.transform;
        }

        public static Task<Transform> LoadAsync(string address, Transform parent, CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            return Task.FromResult(Load(address, parent));
        }

        /// <summary>Loads the prefab ahead of use; the stand-in loads at once.</summary>
        public static Task PreloadIdentityAsync(string address, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            LoadPrefab(address);
            return Task.CompletedTask;
        }

        static GameObject LoadPrefab(string address)
        {
            var res = _res ?? Effects.EffectPlayer.Default;
            GameObject prefab = null;
            if (res != null && !string.IsNullOrEmpty(address))
            {
                prefab = res.Load<GameObject>(address)?.Result;
            }
            if (prefab == null)
            {
                Debug.Log($"[EffectManager] no effect prefab for '{address}': a blank placeholder");
                prefab = GameObject.CreatePlaceholderAsset(System.IO.Path.GetFileNameWithoutExtension(address ?? "effect"));
            }
            return prefab;
        }

        /// <summary>The holders named name at or under root (a GameObject or a component's object;
        /// the whole scene when null), inactive ones too.</summary>
        static List<EffectHolder> FindHolders(string name, Object root)
        {
            var holders = new List<EffectHolder>();
            var go = root is Component c ? c.gameObject : root as GameObject;
            if (root == null)
            {
                foreach (var sceneRoot in EngineLoop.Roots())
                {
                    holders.AddRange(FindHolders(name, sceneRoot));
                }
                return holders;
            }
            if (go == null)
            {
                return holders;
            }
            foreach (var holder in go.GetComponentsInChildren<EffectHolder>(true))
            {
                if (holder.name == name)
                {
                    holders.Add(holder);
                }
            }
            if (holders.Count == 0 && go.name == name)
            {
                var own = go.GetComponent<EffectHolder>();
                if (own != null)
                {
                    holders.Add(own);
                }
            }
            return holders;
        }

        public static void PreloadHolders(this string name, Object root = null)
        {
            foreach (var holder in FindHolders(name, root))
            {
                holder.Preload();
            }
        }

        public static void ShowHolders(this string name, Object root = null)
        {
            foreach (var holder in FindHolders(name, root))
            {
                holder.Show();
            }
        }

        /// <summary>Shows the holders; when fromStart is set their effects play from the beginning.</summary>
        public static void ShowHolders(this string name, Object root, bool fromStart)
        {
            foreach (var holder in FindHolders(name, root))
            {
                if (fromStart)
                {
                    holder.Play();
                }
                else
                {
                    holder.Show();
                }
            }
        }

        public static void HideHolders(this string name, Object root = null)
        {
            foreach (var holder in FindHolders(name, root))
            {
                holder.Hide();
            }
        }

        public static void PlayHolders(this string name, Object root = null)
        {
            foreach (var holder in FindHolders(name, root))
            {
                holder.Play();
            }
        }

        public static void StopHolders(this string name, Object root = null)
        {
            foreach (var holder in FindHolders(name, root))
            {
                holder.Stop();
            }
        }

        /// <summary>Destroys the loaded effects of the holders; they load again on the next show.</summary>
        public static void DestoryHolders(this string name, Object root = null)
        {
            foreach (var holder in FindHolders(name, root))
            {
                holder.Unload();
            }
        }

        /// <summary>The loaded effects of the holders named name under root.</summary>
        public static EffectIdentity[] GetIdentities(string name, Object root)
        {
            var identities = new List<EffectIdentity>();
            foreach (var holder in FindHolders(name, root))
            {
                if (holder.Instance != null)
                {
                    identities.Add(holder.Instance);
                }
            }
            return identities.ToArray();
        }

        /// <summary>Stops the loaded effects of that address at or under root.</summary>
        public static void StopIdentities(string address, GameObject root)
        {
            if (root == null)
            {
                return;
            }
            foreach (var identity in root.GetComponentsInChildren<EffectIdentity>(true))
            {
                if (identity.Address == address)
                {
                    identity.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>A place for an effect: the effect at Address is loaded under it when first shown.</summary>
    public class EffectHolder : MonoBehaviour
    {
        public string Address;
        /// <summary>The transform info of the loaded effect to use, when set.</summary>
        public string positionKey;
        /// <summary>Load in the background; the stand-in loads at once either way.</summary>
        public bool IsLoadAsync;

        internal EffectIdentity Instance { get; private set; }

        public void SetAddress(string address)
        {
            if (address != Address)
            {
                Unload();
                Address = address;
            }
        }

        internal void Preload()
        {
            if (Instance == null && !string.IsNullOrEmpty(Address))
            {
                Instance = EffectManager.Load(Address, transform).GetComponent<EffectIdentity>();
                if (!string.IsNullOrEmpty(positionKey))
                {
                    Instance.UseTransformInfo(positionKey);
                }
                Instance.gameObject.SetActive(false);
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
            Preload();
            if (Instance != null)
            {
                Instance.gameObject.SetActive(true);
            }
        }

        public void Hide()
        {
            if (Instance != null)
            {
                Instance.gameObject.SetActive(false);
            }
        }

        /// <summary>Shows the effect from its start; no particles are drawn here.</summary>
        public void Play()
        {
            Show();
            Debug.Log($"[EffectHolder] Play {name} ({Address})");
        }

        public void Stop()
        {
            Hide();
        }

        internal void Unload()
        {
            if (Instance != null)
            {
                Destroy(Instance.gameObject);
            }
            Instance = null;
        }
    }

    /// <summary>Marks a loaded effect: its address and the named placements its art defines.</summary>
    public class EffectIdentity : MonoBehaviour
    {
        public class TransformInfo
        {
            public string name;
            public Vector3 localPosition;
            /// <summary>The local rotation, as Euler angles.</summary>
            public Vector3 eulerAngles;
            public Vector3 localScale = Vector3.one;
        }

        public string Address;
        /// <summary>The named placements the effect's art defines.</summary>
        public List<TransformInfo> transforms = new List<TransformInfo>();

        /// <summary>The placement of that name; null when the effect's art defines none.</summary>
        public TransformInfo GetTransformInfo(string infoName) => transforms.Find(i => i.name == infoName);

        /// <summary>Applies the placement of that name; does nothing when there is none.</summary>
        public void UseTransformInfo(string infoName)
        {
            var info = GetTransformInfo(infoName);
            if (info == null)
            {
                Debug.Log($"[EffectIdentity] {name}: no transform info '{infoName}'");
                return;
            }
            transform.localPosition = info.localPosition;
            transform.localEulerAngles = info.eulerAngles;
            transform.localScale = info.localScale;
        }
    }
}

namespace App.Main.Effects
{
    /// <summary>Plays the effects named by key among the holders under its object.</summary>
    public class EffectPlayer : MonoBehaviour
    {
        /// <summary>The resource manager effects load through when the EffectManager has none.</summary>
        public static Res.IResourceManager Default { get; set; }

        public void Play(string key) => EffectManager.PlayHolders(key, gameObject);

        public void Hide(string key) => EffectManager.HideHolders(key, gameObject);

        public void Destroy(string key) => EffectManager.DestoryHolders(key, gameObject);
    }
}
