/*
 * Entry for the StoryMap19 scene: it reports the WhiteStyle tag and its name, builds its view on
 * init, and on awake resets GoBackManager to this scene.
 */
using ILRuntime.Redstone;
using Object = UnityEngine.Object;

//---------------自动配置，请勿删改 [开始]---------------
using static XPI.Scene;
using ILRuntime.Redstone;
using PureMVC.Patterns.Proxy;
using PureMVC.Interfaces;
using XPI;
using PureMVC.Patterns;
using PureMVC.Patterns.Command;
using PureMVC.Patterns.Mediator;
//---------------自动配置，请勿删改 [结束]---------------

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap19Scene : Hotfix.ChineseCharacter.StoryMap.StoryMapBaseScene
    {
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.WhiteStyle;
        protected override string SceneName()
        {
            return "StoryMap19";
        }
        protected override void OnInit()
        {
            // The view is not stored here; its own constructor creates and registers the mediator.
            new Hotfix.ChineseCharacter.StoryMap.StoryMap19SceneView(this);
        }
        protected override void OnAwake()
        {
            base.OnAwake();

            // Cleared before SetCurrentScene; the path passed matches StoryMap19SceneView.AB.
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap19.seg/storymap19.unity", LoadFrom.BabyBus, SceneTag);
        }
    }
}
