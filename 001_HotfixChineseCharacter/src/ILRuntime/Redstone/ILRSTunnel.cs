using System;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;



#if UNITY_EDITOR
using UnityEditor;
#endif

namespace ILRuntime.Redstone {
	public static class ILRSTunnel {
		public static Babybus.Evo.ScriptEngine.IDomainShell Domain { get; private set; }
		public static XPI.Cast.ICaster Caster { get; private set; }

		// ReSharper disable once InconsistentNaming
		public static SScene CurrentScene => !SSubScene.HasCurrent ? SWorld.CurrentScene : SSubScene.__currentScene__;
	}
}
