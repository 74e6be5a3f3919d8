/*
 * Defines the archery scene as a UI-tagged hotfix scene named "SpriteTrainArchery". Its only real
 * work is creating the archery scene view during initialisation; awake and dispose do nothing.
 */
using Hotfix.ChineseCharacter.R.Main;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Scene;
using Tag = XPI.Scene.Tag;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// SpriteTrainArcheryScene
    /// </summary>
    public sealed class SpriteTrainArcheryScene : HotfixScene
    {
        public override Tag SceneTag => Tag.UI;

        protected override string SceneName()
        {
            return "SpriteTrainArchery";
        }

        protected override void OnInit() {
            // The new view is not kept in a field here; only its constructor receives this scene.
            new SpriteTrainArcherySceneView(this);
        }

        protected override void OnAwake() { }

        protected override void OnDispose() { }
    }
}
