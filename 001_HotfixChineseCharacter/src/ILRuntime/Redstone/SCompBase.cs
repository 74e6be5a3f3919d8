/*
 * Base class for entity components. Each instance belongs to at most one SEntity, set once through
 * SetParent, and reaches that entity's Unity object, time, coroutines and scene signals through
 * it. Construction throws unless SECSLimiter.bypassSCompCtor is set. On first assembly, Inject
 * copies values from an SECSData on the entity's GameObject into the fields listed by InjectCache,
 * matching them by name and converting lists into arrays. Most AddComp and GetComp overloads
 * forward to the entity and yield null or default when there is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Array = System.Array;
using Object = UnityEngine.Object;

namespace ILRuntime.Redstone {
	public abstract class SCompBase : SObject {
		public string name;
		public bool updateEnabled;
		
		private SEntity _entity;

		/// <summary>
		/// Set by PreAssemble, so injection and Awake run at most once per instance.
		/// </summary>
		protected bool _assembled;
		
		/// <summary>
		/// The SSimpleData is looked up lazily from the Unity object and kept once it has been
		/// found.
		/// </summary>
		private SSimpleData _cachedSimpleData = null;

		protected SCompBase() {
			// Any direct new throws, so the flag has to be raised around the construction done by
			// the component-creating code.
			if (!SECSLimiter.bypassSCompCtor) {
				throw new System.InvalidOperationException("不能使用 new " + GetType().Name + "() 来创建一个新的SComp，请使用Entity.AddComp<T>()方法！");
			}
		}

		public SEntity Entity {
			get { return _entity; }
		}

		public GameObject UnityObject {
			get { return _entity?.UnityObject; }
		}

		public ILRSTime Time {
			get { return _entity?.Time; }
		}

		public ILRSCoroutine Coroutine {
			get { return _entity.Coroutine; }
		}

		public SignalMan SceneSignal {
			get { return Entity?.SceneSignal; }
		}

		public void EnableUpdate() {
			// The entity is notified before the flag is set, and with no entity only the flag
			// changes.
			_entity?.EnableUpdate();
			updateEnabled = true;
		}

		public void SetParent(SEntity e) {
			// A component cannot be reparented, and a second call throws even when it passes the
			// same entity.
			if (_entity != null)
				throw new System.NotSupportedException("当前Component已经属于一个Entity，不能重复设置！");

			_entity = e;
		}

		/// <summary>
		/// Returns false on repeat calls so that Awake is skipped. The flag is set before Inject,
		/// so a throwing injection still counts as assembled.
		/// </summary>
		protected bool PreAssemble() {
			if (_assembled)
				return false;
			_assembled = true;

			Inject();
			return true;
		}

		protected virtual void Inject() {
			var t = GetType();
			var ifi = InjectCache.GetCacheFields(t);

			SECSData dataComp = null;
			// Unity's bool check treats a destroyed GameObject as missing, which leaves dataComp
			// null and skips injection.
			if (Entity != null && Entity.UnityObject) {
				dataComp = Entity.UnityObject.GetComponent<SECSData>();
			}

			ReadDataFromUnityObject(t, ifi, dataComp);
		}

		private void ReadDataFromUnityObject(Type t, InjectCache.InjectFieldInfo ifi, SECSData dataComp) {
			if (!dataComp)
				return;

			// Data entries are keyed by the full type name together with this component's name
			// field.
			var data = dataComp.GetData(t.FullName, name);
			if (data == null)
				return;

			data.CheckFieldNames(ifi.names);
			data.InitCache();

			// For each serialized field, the cached names are scanned linearly, and a serialized
			// name with no matching field is ignored. For example, data [speed, target] against
			// names [target, speed, hp] sets speed from index 1 and target from index 0, and
			// leaves hp untouched.
			for (var i = 0; i < data.fields.Length; i++) {
				var field = data.fields[i];
				for (var j = 0; j < ifi.names.Length; j++) {
					var fName = ifi.names[j];
					if (fName != field.fieldName)
						continue;
					var fieldInfo = ifi.fields[j];

					object value = data.FieldCache.TryGetValue(fName, out var objRef) ? objRef : null;

					// A destroyed Unity object is false under its bool operator, so it is treated
					// as no value rather than assigned.
					if (value is Object o && !o) {
						value = null;
					}

					if (value != null) {
						try {
							// An array field gets a new array of the exact field type, filled
							// element by element from an IList value. A non-IList value or an
							// element of the wrong type ends up in the catch below.
							if (fieldInfo.FieldType.IsArray) {
								var list = (System.Collections.IList) value;
								var arr = (Array) Activator.CreateInstance(fieldInfo.FieldType, list.Count);
								for (int k = 0; k < list.Count; k++) {
									arr.SetValue(list[k], k);
								}

								fieldInfo.SetValue(this, arr);
							}
							else {
								fieldInfo.SetValue(this, value);
							}
						}
						catch (Exception ex) {
							// Rewraps the failure with the class, field and GameObject, and keeps
							// the original exception as InnerException.
							throw new System.InvalidCastException($"className: {t.FullName}\nfieldName: {fName}\ngo: {dataComp.gameObject}", ex);
						}
					}
					else {
						// Only a null object reference logs a warning; other empty values leave
						// the field unchanged.
						if (field.type == SECSDataItemField.FieldType.ObjectReference && field.objRef == null)
							XPI.Log.Warning("className: " + t.FullName + ", fieldName: " + fName + ", go: " + dataComp.gameObject.name + "  is null");
					}

					//竞态 或者 延迟计算
					fieldInfo.GetValue(this);
				}
			}
		}

		public virtual void Update(float t) { }

		protected override void OnDispose() { }

		/// <summary>
		/// Runs after disposal and asks a still-living owner entity to remove this component.
		/// </summary>
		protected override void AfterOnDispose() {
			if (_entity != null && !_entity.Destroyed) {
				_entity.RemoveComponent(this);
			}
		}

		public object GetSimpleData(string key) {
			// The component is cached only once found, so a miss is retried on every call.
			if (_cachedSimpleData == null && Entity != null && Entity.UnityObject) {
				_cachedSimpleData = Entity.UnityObject.GetComponent<SSimpleData>();
			}

			if (_cachedSimpleData == null) {
				return null;
			}

			return _cachedSimpleData.GetValue(key);
		}

		public T GetSimpleData<T>(string key) {
			if (_cachedSimpleData == null && Entity != null && Entity.UnityObject) {
				_cachedSimpleData = Entity.UnityObject.GetComponent<SSimpleData>();
			}

			if (_cachedSimpleData == null) {
				return default;
			}

			// This is an unchecked cast, so a stored value of another type throws, and so does a
			// null value when T is a value type.
			return (T)_cachedSimpleData.GetValue(key);
		}

		public object GetSimpleDataComponent(string key, Type t) {
			var data = GetSimpleData(key);
			// Accepts either a GameObject or a Component and looks up t on that GameObject. Any
			// other value, including null, returns null.
			switch (data) {
				case GameObject go:
					return go.GetComponent(t);
				case Component c:
					return c.GetComponent(t);
			}

			return null;
		}

		public T GetSimpleDataComponent<T>(string key) {
			var data = GetSimpleData(key);
			switch (data) {
				case GameObject go:
					return go.GetComponent<T>();
				case Component c:
					return c.GetComponent<T>();
			}

			return default;
		}

		/// <summary>
		/// Injects from an explicit SECSData and ignores the assembled flag, so it also works after
		/// assembly.
		/// </summary>
		public void ReadDataFromUnity(SECSData dataComp) {
			var t = GetType();
			var ifi = InjectCache.GetCacheFields(t);
			ReadDataFromUnityObject(t, ifi, dataComp);
		}

		public void ReadDataFromUnityObject() {
			var t = GetType();
			var ifi = InjectCache.GetCacheFields(t);

			SECSData dataComp = Entity?.UnityObject?.GetComponent<SECSData>();
			ReadDataFromUnityObject(t, ifi, dataComp);
		}

		public SComp AddComp(Type t, params object[] args) {
			return _entity?.AddComp(t, args);
		}

		public T AddComp<T>(params object[] args) where T : SComp {
			// The pattern {} e captures a non-null entity, and without one the result is the
			// default value.
			return _entity is {} e ? e.AddComp<T>(args) : default;
		}

		public T AddComp<T, TArg0>(TArg0 arg0) where T : SGComp<TArg0> {
			return _entity is {} e ? e.AddComp<T, TArg0>(arg0) : default;
		}

		public T AddComp<T, TArg0, TArg1>(TArg0 arg0, TArg1 arg1) where T : SGComp<TArg0, TArg1> {
			return _entity is {} e ? e.AddComp<T, TArg0, TArg1>(arg0, arg1) : default;
		}

		public T AddComp<T, TArg0, TArg1, TArg2>(TArg0 arg0, TArg1 arg1, TArg2 arg2) where T : SGComp<TArg0, TArg1, TArg2> {
			return _entity is {} e ? e.AddComp<T, TArg0, TArg1, TArg2>(arg0, arg1, arg2) : default;
		}

		public T AddComp<T, TArg0, TArg1, TArg2, TArg3>(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3) where T : SGComp<TArg0, TArg1, TArg2, TArg3> {
			return _entity is {} e ? e.AddComp<T, TArg0, TArg1, TArg2, TArg3>(arg0, arg1, arg2, arg3) : default;
		}

		public T AddComp<T, TArg0, TArg1, TArg2, TArg3, TArg4>(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4)
			where T : SGComp<TArg0, TArg1, TArg2, TArg3, TArg4> {
			return _entity is {} e ? e.AddComp<T, TArg0, TArg1, TArg2, TArg3, TArg4>(arg0, arg1, arg2, arg3, arg4) : default;
		}

		public T AddComp<T, TArg0, TArg1, TArg2, TArg3, TArg4, TArg5>(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5)
			where T : SGComp<TArg0, TArg1, TArg2, TArg3, TArg4, TArg5> {
			return _entity is {} e ? e.AddComp<T, TArg0, TArg1, TArg2, TArg3, TArg4, TArg5>(arg0, arg1, arg2, arg3, arg4, arg5) : default;
		}
		
		public T GetComp<T>(string name = null) {
			// Each lookup forwards to the entity with the optional name filter.
			return _entity == null ? default(T) : _entity.GetComp<T>(name);
		}

		public SCompBase GetComp(Type t, string name = null) {
			return _entity?.GetComp(t, name);
		}

		public T GetCompInParent<T>(string name = null) {
			return _entity == null ? default(T) : _entity.GetCompInParent<T>(name);
		}

		public SCompBase GetCompInParent(Type t, string name = null) {
			return _entity?.GetCompInParent(t, name);
		}

		public T GetCompInChildren<T>(string name = null) {
			return _entity == null ? default(T) : _entity.GetCompInChildren<T>(name);
		}

		public SCompBase GetCompInChildren(Type t, string name = null) {
			return _entity.GetCompInChildren(t, name);
		}

		public T[] GetComps<T>() {
			return _entity?.GetComps<T>();
		}

		public SCompBase[] GetComps(Type t) {
			return _entity?.GetComps(t);
		}

		public T[] GetCompsInParent<T>() {
			return _entity?.GetCompsInParent<T>();
		}

		public SCompBase[] GetCompsInParent(Type t) {
			return _entity?.GetCompsInParent(t);
		}

		public T[] GetCompsInChildren<T>() {
			return _entity?.GetCompsInChildren<T>();
		}

		public SCompBase[] GetCompsInChildren(Type t) {
			return _entity?.GetCompsInChildren(t);
		}

	}
}
