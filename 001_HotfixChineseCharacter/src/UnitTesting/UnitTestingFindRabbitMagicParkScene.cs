/*
 * Defines the magic park scene with the Normal tag and its scene name. OnInit builds the view,
 * whose constructor creates and registers the mediator; OnAwake and OnDispose do nothing.
 */
using UnityEngine;
using static XPI.Scene;
using ILRuntime.Redstone;
using System;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public sealed class UnitTestingFindRabbitMagicParkScene : HotfixScene
    {
        public override XPI.Scene.Tag SceneTag =>
            XPI.Scene.Tag.Normal;

        protected override string SceneName() => 
            "UnitTestingFindRabbitMagicPark";

        protected override void OnInit()
        {
            new UnitTestingFindRabbitMagicParkSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
