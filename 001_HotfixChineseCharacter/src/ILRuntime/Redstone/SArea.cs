/*
 * Groups SEntity objects under a name within a scene. The public constructor registers the area
 * with ILRSTunnel.CurrentScene if there is one, while Empty creates an unregistered area.
 * IntoScene then assigns the scene and a per-area ILRSTime and disposes any earlier time. Entities
 * can be added only once Scene is set. Disposal runs in two phases: OnPrepareDispose forwards
 * PrepareDispose to the entities and disposes the coroutine manager and time, then OnDispose
 * disposes the entities and detaches the area from a live scene.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ILRuntime.Redstone {
	public sealed class SArea : SObject {
		public const string DEFAULT_NAME = "default";

		public static SArea Empty(string name) {
			return new SArea(name, false);
		}

		private readonly List<SEntity> _entities = new List<SEntity>();
		private ILRSCoroutine _coroutine = null;

		/// <summary>
		/// Blocks parameterless construction, so instances come only from the name-taking
		/// constructors.
		/// </summary>
		private SArea() {
			throw new System.NotSupportedException();
		}

		private SArea(string name, bool autoAdd) {
			Name = name;
			if (autoAdd) {
				ILRSTunnel.CurrentScene?.AddArea(this);
			}
		}

		public SArea(string name) : this(name, true) {
			
		}

		public string Name { get; }
		public IReadOnlyList<SEntity> Entities => _entities.AsReadOnly();

		public SignalMan SceneSignal {
			get { return Scene?.SignalMan; }
		}

		public ILRSTime Time { get; private set; }

		public ILRSCoroutine Coroutine {
			// Created lazily from Time, so reading it before IntoScene has set Time throws a
			// NullReferenceException.
			get { return _coroutine ?? (_coroutine = Time.GetCoroutineManager()); }
		}

		public int EntityCount => _entities.Count;
		public SScene Scene { get; private set; }

		internal void IntoScene(SScene scene) {
			Scene = scene;
			((SObjectInternal) Time)?.Dispose();
			Time = scene.Time.GetTime(this);
		}

		public SEntity AddEntity(string id = null) {
			if (Scene == null) {
				throw new System.NotSupportedException("当前SArea:" + Name + "属于孤儿状态，还不能添加新的Entity");
			}

			var e = SEntity.Empty(id, null);
			AddEntity(e);
			return e;
		}

		public void AddEntity(SEntity entity) {
			if (Scene == null) {
				throw new System.NotSupportedException("当前SArea:" + Name + "属于孤儿状态，还不能添加新的Entity");
			}

			// This only logs and the add still proceeds.
			if (prepareDisposed) {
				Debug.LogError("当前场景正在销毁中,此处创建新的Entity可能会引起错误!");
			}
			
			// Detaching first keeps an entity in a single area. An entity that already belongs
			// here is removed and then re-appended at the end.
			entity.ParentArea?.RemoveEntity(entity);

			_entities.Add(entity);
			entity.IntoArea(this);
		}

		public SEntity GetEntity(string id) {
			if (string.IsNullOrWhiteSpace(id)) return null;
			for (int i = 0; i < _entities.Count; ++i) {
				if (_entities[i].id == id) return _entities[i];
			}

			return null;
		}

		/// <summary>
		/// Scans backward and removes only the last matching occurrence, and an entity that is not
		/// in the list is ignored.
		/// </summary>
		public void RemoveEntity(SEntity entity) {
			var i = _entities.Count;
			while (i-- > 0) {
				if (_entities[i] == entity) {
					_entities.RemoveAt(i);
					return;
				}
			}
		}

		[System.Obsolete("please use RemoveEntity instead")]
		public void Remove(SEntity entity) {
			RemoveEntity(entity);
		}

		protected override void OnPrepareDispose() {
			for (var i = 0; i < _entities.Count; i++) {
				_entities[i].PrepareDispose();
			}
			((SObjectInternal) _coroutine)?.Dispose();
			((SObjectInternal) Time)?.Dispose();
		}

		protected override void OnDispose() {
			for (var i = 0; i < _entities.Count; i++) {
				_entities[i].Dispose();
			}

			_coroutine = null;
			Time = null;
			// The scene is told to drop this area only while it is not yet destroyed.
			if (Scene != null && !Scene.Destroyed) {
				Scene.RemoveArea(this);
			}

			Scene = null;
		}
	}
}
