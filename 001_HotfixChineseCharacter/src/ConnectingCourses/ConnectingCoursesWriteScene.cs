/*
 * Scene entry for the writing course. OnInit constructs the view, which creates and registers its
 * mediator. OnAwake turns off automatic readiness and registers Ready on AppCore.Caster under
 * READY, so the scene becomes ready only when that key is cast. OnDispose removes the
 * registration.
 */
using System.Collections.Generic;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public sealed class ConnectingCoursesWriteScene : HotfixScene
    {
        /// <summary>
        /// 场景就绪
        /// </summary>
        public const string READY = "ConnectingCoursesWriteScene.Ready";

        public override Tag SceneTag => Tag.ChineseCharacter;

        protected override string SceneName()
        {
            return "ConnectingCoursesWrite";
        }

        protected override void OnInit()
        {
            new ConnectingCoursesWriteSceneView( this);
        }

        protected override void OnAwake()
        {
            // Must be cleared so readiness waits for the READY cast.
            _autoReady = false;

            AppCore.Caster.Add(READY, Ready);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            // Removing the key keeps a later cast from reaching this disposed scene.
            AppCore.Caster.Remove(READY);
        }
    }
}
