/*
 * Scene entry for the climb-tree training. It is tagged as a room scene and named
 * "SpriteTrainClimbTree". On init it only constructs the view, whose constructor finds the scene
 * objects and registers the mediator; awake and dispose do nothing.
 */
using ILRuntime.Redstone;
using UnityEngine;
using App.Main;
using static XPI.Scene;
using Hotfix.ChineseCharacter.Main;
using static Hotfix.Audio;
using DG.Tweening;


namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainClimbTreeScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Room;
        
        protected override string SceneName()
        {
            return "SpriteTrainClimbTree";
        }

        protected override void OnInit()
        {
            //初始化场景
            new SpriteTrainClimbTreeSceneView(this);
        }
        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
     }
}
