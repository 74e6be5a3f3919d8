/*
 * Owns a scene's time, its lazily created coroutine and signal managers, and an ordered list of
 * uniquely named areas whose first entry is the default area. Assemble takes a time from
 * SWorld.RootTime, creates the "default" area, runs the Awake hook and calls Ready unless a
 * subclass cleared _autoReady during Awake. Disposal first prepares every area and disposes the
 * coroutine, signal and time objects. It then disposes the areas, drops its references, clears
 * SSubScene's current pointer if it points here, and purges InjectCache.
 */
using System.Collections.Generic;

namespace ILRuntime.Redstone
{
    public abstract class SScene : SObject
    {
        public static SScene Current => ILRSTunnel.CurrentScene;
        public bool IsReady { get; private set; }
        private readonly List<SArea> _areas = new List<SArea>();
        /// <summary>
        /// Read after Awake, so a subclass can clear it there to hold back Ready.
        /// </summary>
        protected bool _autoReady = true;
        private SignalMan _signalMan;
        private ILRSCoroutine _coroutine;

        public SignalMan SignalMan => _signalMan ??= new SignalMan(Time);

        public ILRSTime Time { get; private set; }

        public ILRSCoroutine Coroutine => _coroutine ??= Time.GetCoroutineManager();

        private bool _didPrepareDispose;

        void Assemble()
        {
            Time = SWorld.RootTime.GetTime(this);

            AddArea("default");

            Awake();

            if (_autoReady)
                Ready();
        }

        /// <summary>
        /// Runs once: later calls return early, and the ready message goes out through
        /// ILRSTunnel.Caster only when one is set.
        /// </summary>
        protected void Ready()
        {
            if (IsReady)
                return;
            IsReady = true;
            ILRSTunnel.Caster?.Send(ILRSBridgingMessages.SceneReady.ToString(), this);
            XPI.Log.Info("scene: " + GetType().FullName + " ready signal sent");
        }

        /// <summary>
        /// Creates an unattached entity and puts it in the default area for a blank name, or in the
        /// named area, creating that area if needed.
        /// </summary>
        public SEntity AddEntity(string id = null, string areaName = null)
        {
            if (_didPrepareDispose)
            {
                UnityEngine.Debug.LogError("当前场景正在销毁中,此处创建新的Entity可能会引起错误!");
            }

            var entity = SEntity.Empty(id, this);
            if (string.IsNullOrWhiteSpace(areaName))
            {
                _areas[0].AddEntity(entity);
            }
            else
            {
                var a = GetOrCreateArea(areaName);
                a?.AddEntity(entity);
            }

            return entity;
        }

        public void AddEntity(SEntity entity)
        {
            _areas[0].AddEntity(entity);
        }

        /// <summary>
        /// Names must be unique: a duplicate is logged and null is returned instead of a second
        /// area.
        /// </summary>
        public SArea AddArea(string name)
        {
            for (var i = 0; i < _areas.Count; i++)
            {
                if (_areas[i].Name == name)
                {
                    UnityEngine.Debug.LogError("duplicated area name, skip.");
                    return null;
                }
            }

            var area = SArea.Empty(name);
            _areas.Add(area);
            area.IntoScene(this);
            return area;
        }

        public void AddArea(SArea a)
        {
            for (var i = 0; i < _areas.Count; i++)
            {
                if (_areas[i].Name == a.Name)
                {
                    UnityEngine.Debug.LogError("duplicated area name, not able to add.");
                    return;
                }
            }

            _areas.Add(a);
            a.IntoScene(this);
        }

        /// <summary>
        /// Besides finding by name, rebinds any area it passes whose Scene is not this scene,
        /// logging the correction.
        /// </summary>
        public SArea GetArea(string name)
        {
            for (var i = 0; i < _areas.Count; i++)
            {
                var area = _areas[i];
                if (area.Scene != this)
                {
                    UnityEngine.Debug.LogError("correcting area.Scene: " + area.Name);
                    area.IntoScene(this);
                }

                if (area.Name == name)
                    return area;
            }

            return null;
        }

        public SArea GetOrCreateArea(string name)
        {
            return GetArea(name) ?? AddArea(name);
        }

        /// <summary>
        /// The loop stops before index 0, so the default area cannot be removed; with [default,
        /// ui], RemoveArea("default") does nothing. A non-empty area stays unless force is true.
        /// </summary>
        public void RemoveArea(string name, bool force = false)
        {
            var i = _areas.Count;
            while (i-- > 1)
            {
                if (_areas[i].Name == name)
                {
                    var area = _areas[i];
                    if (area.EntityCount > 0 && !force)
                        return;
                    area.Dispose();
                    _areas.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Only destroyed areas may be removed, and a live one throws; index 0 is skipped here as
        /// well.
        /// </summary>
        public void RemoveArea(SArea a)
        {
            if (!a.Destroyed)
                throw new System.NotSupportedException("不支持移除未销毁的SArea");

            var i = _areas.Count;
            while (i-- > 1)
            {
                if (_areas[i] == a)
                {
                    _areas.RemoveAt(i);
                    return;
                }
            }
        }

        protected virtual void Awake()
        {
        }

        protected override void OnDispose()
        {
        }

        protected override void AfterOnPrepareDispose()
        {
            for (var i = 0; i < _areas.Count; i++)
            {
                _areas[i].PrepareDispose();
            }

            ((SObjectInternal)_coroutine)?.Dispose();
            _signalMan?.Dispose();
            ((SObjectInternal)Time).Dispose();
        }

        protected override void AfterOnDispose()
        {
            for (var i = 0; i < _areas.Count; i++)
            {
                _areas[i].Dispose();
            }

            _areas.Clear();
            _coroutine = null;
            _signalMan = null;
            Time = null;

            if (SSubScene.__currentScene__ == this)
            {
                SSubScene.__currentScene__ = null;
            }

            InjectCache.Purge();
        }
    }
}
