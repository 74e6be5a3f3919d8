/*
 * Declares a scene tagged Other with an empty scene name; its only behaviour is logging a message
 * in red during init, while awake and dispose do nothing.
 */
using System.Numerics;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.ScriptEngine;
using Cinemachine;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using XPI;
using static XPI.Scene;
namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public sealed class CharacterBaseScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Other;

        protected override string SceneName() => "";

        protected override void OnInit()
        {
            Log.Info("OnInit: ", Color.red);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {

        }
    }
}
