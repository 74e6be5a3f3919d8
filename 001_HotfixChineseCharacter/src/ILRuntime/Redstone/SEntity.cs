/*
 * Builds a tree of entities that carry components, attach to an area of a scene, and can be linked
 * to a Unity GameObject. Only a root entity stores its area; children resolve area, time,
 * coroutines and signals by walking up to their topmost ancestor. A root with updates enabled
 * registers one frame loop with its area's time. Each frame that loop walks the whole subtree
 * depth-first, updating components and applying removals that were queued while the walk was busy.
 * Components added before the entity has an area keep their assemble callback until IntoArea first
 * supplies one. Prepare-dispose and dispose both handle children before their parent, using static
 * stacks shared by all entities.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ILRuntime.Redstone
{
    public class SEntity : SObject
    {
        public string id;

        /// <summary>
        /// Single-slot argument array for ILRSObjectRegistry.GetByName, reused on every call
        /// instead of allocating a new array.
        /// </summary>
        private static readonly string[] nameCache = new string[1];

        private readonly List<SEntity> _children = new List<SEntity>();
        private readonly List<SCompBase> _comps = new List<SCompBase>();
        /// <summary>
        /// Assemble callbacks for components added while the entity was not yet assembled, keyed by
        /// component and run by IntoArea the first time it receives a non-null area.
        /// </summary>
        private Dictionary<SCompBase, Action<SCompBase>> _compInitActions = new Dictionary<SCompBase, Action<SCompBase>>();

        /// <summary>
        /// Components and children waiting to be removed; removal is deferred while updates or
        /// component iteration are active, so the lists do not change under a running loop.
        /// </summary>
        private readonly List<SCompBase> _compsToRemove = new List<SCompBase>();
        private readonly List<SEntity> _childrenToRemove = new List<SEntity>();
        /// <summary>
        /// Set by EnableUpdate; while set, RemoveChild and RemoveComponent queue their removal for
        /// the next DoUpdate instead of removing at once.
        /// </summary>
        private bool _updateEnabled;
        /// <summary>
        /// Area of a root entity only; AddChild clears it on the child, and children read their
        /// area through ParentArea.
        /// </summary>
        private SArea _parentArea;
        private GameObject _unityObject;

        /// <summary>
        /// Work stacks shared by every entity; each traversal locks its stack and clears it before
        /// use.
        /// </summary>
        private static readonly Stack<SEntity> recursionStack = new Stack<SEntity>();
        private static readonly Stack<SEntity> disposeRecursionStack = new Stack<SEntity>();
        private static readonly Stack<SEntity> prepareDisposeRecursionStack = new Stack<SEntity>();

        /// <summary>
        /// Falls back to ILRSTunnel.CurrentScene when no scene is given, links the Unity object
        /// registered under a non-blank id, and when autoAdd is set hands itself to the scene,
        /// which puts it in its first area.
        /// </summary>
        private SEntity(string id, bool autoAdd, SScene scene)
        {
            scene = scene ?? ILRSTunnel.CurrentScene;

            this.id = id;

            if (!string.IsNullOrWhiteSpace(this.id))
                UnityObject = ILRSObjectRegistry.GetByID(this.id);

            if (autoAdd)
                scene.AddEntity(this);
        }

        /// <summary>
        /// Creates an entity without adding it to a scene; it stays an orphan until it is placed in
        /// an area or under a parent.
        /// </summary>
        public static SEntity Empty(string id = null, SScene scene = null) =>
            new SEntity(id, false, scene);

        /// <summary>
        /// Public constructor: adds the new entity to the current scene's first area straight away.
        /// </summary>
        public SEntity(string id = null) : this(id, true, null)
        {
        }

        /// <summary>
        /// Walks to the topmost ancestor and returns that entity's stored area; for a chain C under
        /// B under A, with A in area X, C.ParentArea is X.
        /// </summary>
        public SArea ParentArea
        {
            get
            {
                if (ParentEntity == null)
                    return _parentArea;

                var biggestParent = ParentEntity;
                while (biggestParent.ParentEntity != null)
                    biggestParent = biggestParent.ParentEntity;

                return biggestParent.ParentArea;
            }
        }

        public SScene ParentScene => ParentArea?.Scene;
        /// <summary>
        /// Resolves like ParentArea: the topmost ancestor's area supplies the time, and the result
        /// is null when no area is reached.
        /// </summary>
        public ILRSTime Time
        {
            get
            {
                if (ParentEntity == null)
                    return ParentArea?.Time;

                var biggestParent = ParentEntity;
                while (biggestParent.ParentEntity != null)
                    biggestParent = biggestParent.ParentEntity;

                return biggestParent.ParentArea?.Time;
            }
        }

        /// <summary>
        /// Resolved the same way as Time, from the topmost ancestor's area.
        /// </summary>
        public ILRSCoroutine Coroutine
        {
            get
            {
                if (ParentEntity == null)
                    return ParentArea?.Coroutine;

                var biggestParent = ParentEntity;
                while (biggestParent.ParentEntity != null)
                    biggestParent = biggestParent.ParentEntity;

                return biggestParent.ParentArea?.Coroutine;
            }
        }

        /// <summary>
        /// Setting clears the entity link on the previous GameObject and sets it on the new one;
        /// Unity's bool conversion skips null or destroyed objects, and assigning the same object
        /// does nothing.
        /// </summary>
        public GameObject UnityObject
        {
            get => _unityObject;
            set
            {
                if (_unityObject == value)
                    return;

                if (_unityObject)
                    _unityObject.EntityRef(null);

                _unityObject = value;

                if (_unityObject)
                    _unityObject.EntityRef(this);
            }
        }

        /// <summary>
        /// Setting this to true pauses the frame loop and false resumes it; the loop
        /// itself is only registered while _updateEnabled is set.
        /// </summary>
        public bool CancelUpdate
        {
            get => _cancelUpdate;
            set
            {
                if (_cancelUpdate == value) return;

                _cancelUpdate = value;
            }
        }

        public SEntity ParentEntity { get; private set; }

        public SignalMan SceneSignal => ParentArea?.SceneSignal;

        /// <summary>
        /// Re-resolves UnityObject as the object named id under the parent's GameObject; nothing
        /// changes when there is no parent object or the id is blank.
        /// </summary>
        public void UpdateUnityObjectReference()
        {
            var unityObj = ParentEntity?.UnityObject;
            if (unityObj && !string.IsNullOrWhiteSpace(id))
            {
                nameCache[0] = id;
                UnityObject = ILRSObjectRegistry.GetByName(unityObj, nameCache, false);
            }
        }

        /// <summary>
        /// Throws for an orphan (no area and no parent); otherwise creates a fresh unattached
        /// entity and attaches it here.
        /// </summary>
        public SEntity AddChild(string id = null)
        {
            if (ParentArea == null && ParentEntity == null)
                throw new NotSupportedException("当前SEntity：" + this.id + "属于孤儿状态，不允许添加Child");

            var entity = Empty(id);
            AddChild(entity);
            return entity;
        }

        /// <summary>
        /// Moves an entity under this one: detaches it from a live area and a live parent, clears
        /// its stored area, then links it and marks it assembled, so later AddComp calls on it run
        /// their assemble callbacks at once.
        /// </summary>
        public void AddChild(SEntity entity)
        {
            if (entity == this)
            {
                Debug.LogError("不能将自己添加为Child！");
                return;
            }

            if (entity.ParentArea != null && !entity.ParentArea.Destroyed)
            {
                entity.ParentArea.RemoveEntity(entity);
            }

            entity._parentArea = null;

            if (entity.ParentEntity != null && !entity.ParentEntity.Destroyed)
            {
                entity.ParentEntity.RemoveChild(entity);
            }

            _children.Add(entity);
            entity.ParentEntity = this;
            entity._assembled = true;
        }

        /// <summary>
        /// Queues the child; the list changes immediately only while this entity has updates
        /// disabled, otherwise at the end of its next DoUpdate.
        /// </summary>
        private void RemoveChild(SEntity entity)
        {
            if (entity == this) return;

            _childrenToRemove.Add(entity);

            if (!_updateEnabled)
            {
                DoRemoveChildren();
            }
        }

        /// <summary>
        /// Detaches from the current parent, then attaches to the new one; passing null leaves a
        /// former child with neither parent nor area.
        /// </summary>
        public void SetParent(SEntity entity)
        {
            if (ParentEntity != null)
            {
                ParentEntity.RemoveChild(this);
                ParentEntity = null;
            }

            entity?.AddChild(this);
        }

        /// <summary>
        /// Precondition check for AddComp: throws for an orphan, and logs then returns false for
        /// abstract types, interfaces and types not assignable to SECSLimiter.CompType.
        /// </summary>
        public bool CheckSComp(Type t)
        {
            if (ParentArea == null && ParentEntity == null)
                throw new NotSupportedException("当前SEntity：" + id + "属于孤儿状态，不允许添加Component");

            if (t.IsAbstract || t.IsInterface)
            {
                Debug.LogError("无法实例化：" + t.FullName);
                return false;
            }

            if (!SECSLimiter.CompType.IsAssignableFrom(t))
            {
                Debug.LogError("当前类型" + t.FullName + "不是SComp的子类，不受支持！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Instantiates t by reflection, records it and sets its parent. The assemble callback runs
        /// now if the entity is assembled, or is stored in _compInitActions to run when IntoArea
        /// first gives the entity an area. Returns null when CheckSComp rejects t.
        /// </summary>
        public T AddComp<T>(Type t, Action<T> onAssemble) where T : SCompBase
        {
            if (!CheckSComp(t)) return null;

            T comp;
            // bypassSCompCtor is raised only around CreateInstance, and compLock keeps other
            // callers of the same lock from interleaving with it.
            lock (SECSLimiter.compLock)
            {
                SECSLimiter.bypassSCompCtor = true;
                var instance = Activator.CreateInstance(t);
                SECSLimiter.bypassSCompCtor = false;
                comp = (T)instance;
            }

            _comps.Add(comp);
            comp.SetParent(this);

            if (_assembled)
            {
                onAssemble?.Invoke(comp);
            }
            else if (onAssemble != null)
            {
                XPI.Log.Info("not assembled");
                _compInitActions.Add(comp, c => onAssemble((T)c));
            }

            return comp;
        }

        /// <summary>
        /// Untyped-argument form: the args array is passed to SComp.Assemble when the component is
        /// assembled.
        /// </summary>
        public SComp AddComp(Type t, params object[] args)
        {
            return AddComp<SComp>(t, c => c.Assemble(args));
        }

        public T AddComp<T>(params object[] args) where T : SComp
        {
            return (T)AddComp(typeof(T), args);
        }

        /// <summary>
        /// Typed-argument forms: T must derive from the SGComp with matching argument types, and
        /// the arguments are captured in the assemble callback.
        /// </summary>
        public T AddComp<T, TArg0>(TArg0 arg0) where T : SGComp<TArg0>
        {
            return AddComp<T>(typeof(T), c => c.Assemble(arg0));
        }

        public T AddComp<T, TArg0, TArg1>(TArg0 arg0, TArg1 arg1)
            where T : SGComp<TArg0, TArg1>
        {
            return AddComp<T>(typeof(T), c => c.Assemble(arg0, arg1));
        }

        public T AddComp<T, TArg0, TArg1, TArg2>(TArg0 arg0, TArg1 arg1, TArg2 arg2)
            where T : SGComp<TArg0, TArg1, TArg2>
        {
            return AddComp<T>(typeof(T), c => c.Assemble(arg0, arg1, arg2));
        }

        public T AddComp<T, TArg0, TArg1, TArg2, TArg3>(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3)
            where T : SGComp<TArg0, TArg1, TArg2, TArg3>
        {
            return AddComp<T>(typeof(T), c => c.Assemble(arg0, arg1, arg2, arg3));
        }

        public T AddComp<T, TArg0, TArg1, TArg2, TArg3, TArg4>(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3,
            TArg4 arg4)
            where T : SGComp<TArg0, TArg1, TArg2, TArg3, TArg4>
        {
            return AddComp<T>(typeof(T), c => c.Assemble(arg0, arg1, arg2, arg3, arg4));
        }

        public T AddComp<T, TArg0, TArg1, TArg2, TArg3, TArg4, TArg5>(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3,
            TArg4 arg4, TArg5 arg5)
            where T : SGComp<TArg0, TArg1, TArg2, TArg3, TArg4, TArg5>
        {
            return AddComp<T>(typeof(T), c => c.Assemble(arg0, arg1, arg2, arg3, arg4, arg5));
        }

        /// <summary>
        /// Returns the first component, in add order, that is an instance of T and, when name is
        /// non-blank, has that name; default when none matches.
        /// </summary>
        public T GetComp<T>(string name = null)
        {
            var cType = typeof(T);
            for (var i = 0; i < _comps.Count; i++)
            {
                var comp = _comps[i];
                if (!cType.IsInstanceOfType(comp))
                    continue;

                if (string.IsNullOrWhiteSpace(name))
                    return (T)(object)comp;

                if (comp.name == name)
                    return (T)(object)comp;
            }

            return default;
        }

        /// <summary>
        /// Same search as GetComp&lt;T&gt; with a runtime type; returns null when nothing matches.
        /// </summary>
        public SCompBase GetComp(Type t, string name = null)
        {
            for (var i = 0; i < _comps.Count; i++)
            {
                var comp = _comps[i];
                if (!t.IsInstanceOfType(comp))
                    continue;

                if (string.IsNullOrWhiteSpace(name))
                    return comp;

                if (comp.name == name)
                    return comp;
            }

            return null;
        }

        /// <summary>
        /// Checks this entity, then each ancestor nearest first, returning the first match.
        /// </summary>
        public T GetCompInParent<T>(string name = null)
        {
            var comp = GetComp<T>(name);
            if (comp != null) return comp;

            var parent = this;
            while (parent.ParentEntity != null)
            {
                parent = parent.ParentEntity;
                comp = parent.GetComp<T>(name);
                if (comp != null) return comp;
            }

            return default;
        }

        public SCompBase GetCompInParent(Type t, string name = null)
        {
            var comp = GetComp(t, name);
            if (comp != null) return comp;

            var parent = this;
            while (parent.ParentEntity != null)
            {
                parent = parent.ParentEntity;
                comp = parent.GetComp(t, name);
                if (comp != null) return comp;
            }

            return null;
        }

        /// <summary>
        /// Breadth-first search starting with this entity, so a match on a shallower entity wins;
        /// for root R with child A and grandchild G, R is checked, then A, then G.
        /// </summary>
        public T GetCompInChildren<T>(string name = null)
        {
            var q = new Queue<SEntity>();
            q.Enqueue(this);
            while (q.Count > 0)
            {
                var entity = q.Dequeue();
                var comp = entity.GetComp<T>(name);
                if (comp != null) return comp;

                for (var i = 0; i < entity._children.Count; i++)
                {
                    q.Enqueue(entity._children[i]);
                }
            }

            return default;
        }

        public SCompBase GetCompInChildren(Type t, string name = null)
        {
            var q = new Queue<SEntity>();
            q.Enqueue(this);
            while (q.Count > 0)
            {
                var entity = q.Dequeue();
                var comp = entity.GetComp(t, name);
                if (comp != null) return comp;

                for (var i = 0; i < entity._children.Count; i++)
                {
                    q.Enqueue(entity._children[i]);
                }
            }

            return null;
        }

        /// <summary>
        /// Collects every matching component on this entity only, in add order; returns an empty
        /// array when none match.
        /// </summary>
        public T[] GetComps<T>()
        {
            var list = new List<T>();
            var cType = typeof(T);
            for (var i = 0; i < _comps.Count; i++)
            {
                var comp = _comps[i];
                if (!cType.IsInstanceOfType(comp))
                    continue;

                list.Add((T)(object)comp);
            }

            return list.ToArray();
        }

        public SCompBase[] GetComps(Type t)
        {
            var list = new List<SCompBase>();
            for (var i = 0; i < _comps.Count; i++)
            {
                var comp = _comps[i];
                if (!t.IsInstanceOfType(comp))
                    continue;

                list.Add(comp);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Concatenates matches from this entity and then from each ancestor going upward.
        /// </summary>
        public T[] GetCompsInParent<T>()
        {
            var comps = new List<T>();
            comps.AddRange(GetComps<T>());
            var parent = this;
            while (parent.ParentEntity != null)
            {
                parent = parent.ParentEntity;
                comps.AddRange(parent.GetComps<T>());
            }

            return comps.ToArray();
        }

        public SCompBase[] GetCompsInParent(Type t)
        {
            var comps = new List<SCompBase>();
            comps.AddRange(GetComps(t));
            var parent = this;
            while (parent.ParentEntity != null)
            {
                parent = parent.ParentEntity;
                comps.AddRange(parent.GetComps(t));
            }

            return comps.ToArray();
        }

        /// <summary>
        /// Collects matches from the whole subtree in breadth-first order, this entity first.
        /// </summary>
        public T[] GetCompsInChildren<T>()
        {
            var comps = new List<T>();
            var q = new Queue<SEntity>();
            q.Enqueue(this);
            while (q.Count > 0)
            {
                var entity = q.Dequeue();
                comps.AddRange(entity.GetComps<T>());
                for (var i = 0; i < entity._children.Count; i++)
                {
                    q.Enqueue(entity._children[i]);
                }
            }

            return comps.ToArray();
        }

        public SCompBase[] GetCompsInChildren(Type t)
        {
            var comps = new List<SCompBase>();
            var q = new Queue<SEntity>();
            q.Enqueue(this);
            while (q.Count > 0)
            {
                var entity = q.Dequeue();
                comps.AddRange(entity.GetComps(t));
                for (var i = 0; i < entity._children.Count; i++)
                {
                    q.Enqueue(entity._children[i]);
                }
            }

            return comps.ToArray();
        }

        /// <summary>
        /// Calling it again does nothing. The frame loop is registered only when this is a root
        /// already in an area; a root not yet in an area gets its loop when IntoArea calls
        /// ResetUpdateCycle, and non-root entities are only updated as part of a root's walk.
        /// </summary>
        public SEntity EnableUpdate()
        {
            if (_updateEnabled)
                return this;

            _updateEnabled = true;
            ResetUpdateCycle(null, ParentArea);
            return this;
        }

        /// <summary>
        /// Frame callback of a root: skipped while CancelUpdate is set, otherwise visits the
        /// subtree depth-first in pre-order.
        /// </summary>
        private void Update(float time)
        {
            if (_cancelUpdate) return;
            lock (recursionStack)
            {
                recursionStack.Clear();

                // Start with the root entity in the stack
                recursionStack.Push(this);

                while (recursionStack.Count > 0)
                {
                    // Pop an entity from the stack
                    var current = recursionStack.Pop();

                    current.DoUpdate(time);

                    // Push child entities to the stack
                    if (current._children.Count > 0)
                    {
                        // Children are pushed last-to-first so they pop in list order; children
                        // [A,B,C] are pushed C, B, A, and A updates first.
                        var i = current._children.Count;
                        while (i-- > 0)
                        {
                            recursionStack.Push(current._children[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies removals queued since the last frame, updates live components that have
        /// updateEnabled, and queues destroyed ones for removal next frame. Queued child removals
        /// are applied last, before Update pushes this entity's children.
        /// </summary>
        private void DoUpdate(float time)
        {
            DoRemoveComps();

            // While set, RemoveComponent only queues, so the for loop never sees the list shrink
            // under it.
            _iteratingComps = true;
            for (var i = 0; i < _comps.Count; i++)
            {
                var comp = _comps[i];
                if (comp.Destroyed)
                {
                    _compsToRemove.Add(comp);
                    continue;
                }

                if (!comp.updateEnabled) continue;

                comp.Update(time);
            }
            _iteratingComps = false;


            DoRemoveChildren();

        }

        private void DoRemoveComps()
        {
            // Walks the queue backward so RemoveAt(i) never shifts entries still to be visited.
            var i = _compsToRemove.Count;
            while (i-- > 0)
            {
                var comp = _compsToRemove[i];
                _comps.Remove(comp);
                _compsToRemove.RemoveAt(i);
            }
        }

        private void DoRemoveChildren()
        {
            var i = _childrenToRemove.Count;
            while (i-- > 0)
            {
                var child = _childrenToRemove[i];
                _children.Remove(child);
                _childrenToRemove.RemoveAt(i);
            }
        }

        /// <summary>
        /// Removal is immediate only when updates are off and DoUpdate is not walking the
        /// component list; otherwise it is deferred to the next DoUpdate.
        /// </summary>
        public void RemoveComponent(SCompBase sCompBase)
        {
            _compsToRemove.Add(sCompBase);

            if (!_updateEnabled && !_iteratingComps)
            {
                DoRemoveComps();
            }
        }

        /// <summary>
        /// Null is ignored; otherwise the area takes the entity.
        /// </summary>
        public void SetArea(SArea a)
        {
            if (a == null) return;

            a.AddEntity(this);
        }

        /// <summary>
        /// _updateLoop holds the frame-loop handle; the two Checked flags mark nodes whose children
        /// are already on the dispose or prepare-dispose stack, so each node is expanded only once.
        /// </summary>
        private ITimeHandler _updateLoop;
        private bool _cancelUpdate;
        private bool _assembled;
        private bool _disposeChecked;
        private bool _prepareDisposeChecked;
        private bool _iteratingComps;

        /// <summary>
        /// Sets the stored area and, the first time a non-null area arrives, runs the stored
        /// assemble callback, if any, for each component. It then moves update registration from
        /// the old area to the new one.
        /// </summary>
        internal void IntoArea(SArea area)
        {
            var oldArea = _parentArea;
            _parentArea = area;

            if (!_assembled && area != null)
            {
                _assembled = true;
                for (var i = 0; i < _comps.Count; i++)
                {
                    var comp = _comps[i];
                    _compInitActions.Get(comp)?.Invoke(comp);
                }
            }

            ResetUpdateCycle(oldArea, area);
        }

        /// <summary>
        /// Removes this entity's coroutines, timers and area membership from an old area that is
        /// still live. Then, for a root with updates enabled, it registers a new frame loop on the
        /// new area; a null new area leaves _updateLoop null.
        /// </summary>
        private void ResetUpdateCycle(SArea oldArea, SArea newArea)
        {
            if (oldArea != null && !oldArea.Destroyed)
            {
                oldArea.Coroutine.RemoveAll(this);
                oldArea.Time.RemoveAll(this);
                oldArea.RemoveEntity(this);
            }

            if (ParentEntity != null) return;

            if (_updateEnabled)
            {
                _updateLoop = newArea?.Time.AddFrameLoop(this, Update, true);
                if (_updateLoop is ILRSTimeHandlerBase updateLoop)
                {
                    updateLoop.__hidden__ = true;
                }
            }
        }

        /// <summary>
        /// Prepares components in reverse add order.
        /// </summary>
        protected override void OnPrepareDispose()
        {
            var i = _comps.Count;
            while (i-- > 0)
            {
                _comps[i].PrepareDispose();
            }
        }

        /// <summary>
        /// Post-order walk without recursion: a node with unexpanded children pushes them all and
        /// waits; once back on top it runs the prepare hooks if not already prepared and pops. For
        /// root R with children [A,B], the order is B, A, R.
        /// </summary>
        public override void PrepareDispose()
        {
            lock (prepareDisposeRecursionStack)
            {
                prepareDisposeRecursionStack.Clear();
                prepareDisposeRecursionStack.Push(this);
                
                while (prepareDisposeRecursionStack.Count > 0)
                {
                    var current = prepareDisposeRecursionStack.Peek();

                    if (!current._prepareDisposeChecked && current._children.Count > 0)
                    {
                        // stack push children
                        for (var i = 0; i < current._children.Count; i++)
                        {
                            prepareDisposeRecursionStack.Push(current._children[i]);
                        }
                        
                        current._prepareDisposeChecked = true;
                        continue;
                    }

                    if (!current.prepareDisposed)
                    {
                        // prepareDisposed is set in finally, so a throwing hook still marks the
                        // node and its hooks are not retried.
                        try
                        {
                            current.BeforeOnPrepareDispose();
                            current.OnPrepareDispose();
                            current.AfterOnPrepareDispose();
                        }
                        finally
                        {
                            current.prepareDisposed = true;
                        }
                    }
                    
                    prepareDisposeRecursionStack.Pop();
                    
                    current._prepareDisposeChecked = true;
                }
            }
            
        }

        /// <summary>
        /// Disposes components in reverse order, then detaches from a live parent or leaves its
        /// area, which removes its coroutines, timers and area membership. Finally it unhooks the
        /// GameObject's mono events and entity link.
        /// </summary>
        protected override void OnDispose()
        {
            var i = _comps.Count;
            while (i-- > 0)
                _comps[i].Dispose();

            _comps.Clear();

            if (ParentEntity != null && !ParentEntity.Destroyed)
            {
                ParentEntity.RemoveChild(this);
            }
            else if (ParentArea != null)
            {
                IntoArea(null);
            }

            if (_unityObject)
            {
                _unityObject.UnHandleAllMonoEvents();
                _unityObject.EntityRef(null);
            }
        }

        /// <summary>
        /// Same post-order walk as PrepareDispose: every descendant is prepared, marked Destroyed
        /// and disposed before its parent. A child's OnDispose may remove it from its parent's
        /// list, but the parent's _disposeChecked flag stops the parent from being expanded again.
        /// </summary>
        public override void Dispose()
        {
            lock (disposeRecursionStack)
            {
                disposeRecursionStack.Clear();
                disposeRecursionStack.Push(this);
                
                while (disposeRecursionStack.Count > 0)
                {
                    var current = disposeRecursionStack.Peek();
                    if (!current._disposeChecked && current._children.Count > 0)
                    {
                        for (var i = 0; i < current._children.Count; i++)
                        {
                            disposeRecursionStack.Push(current._children[i]);
                        }

                        current._disposeChecked = true;
                        continue;
                    }

                    current.PrepareDispose();
                    // The parent is handled later in the walk, so when a child's OnDispose runs,
                    // its parent is not yet Destroyed and still receives the RemoveChild call.
                    current.Destroyed = true;
                    current.BeforeOnDispose();
                    current.OnDispose();
                    current.AfterOnDispose();
                    disposeRecursionStack.Pop();
                    
                    current._disposeChecked = true;
                }
            }
        }
    }
}
