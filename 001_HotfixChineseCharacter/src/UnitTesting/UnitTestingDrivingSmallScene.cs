/*
 * Small driving scene: OnInit builds its view, OnAwake disables auto-ready, and SceneReady marks
 * the scene ready when the mediator asks.
 */
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Scene;
using static Hotfix.AppCore;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public sealed class UnitTestingDrivingSmallScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Login;

        protected override string SceneName()
        {
            return "UnitTestingDriving#Small";
        }

        protected override void OnInit()
        {
            new UnitTestingDrivingSmallSceneView(this);
        }

        protected override void OnAwake()
        {
            // The scene waits for SceneReady instead of becoming ready on its own.
            _autoReady = false;
        }

        public void SceneReady()
        {
            Ready();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
