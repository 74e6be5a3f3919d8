/*
 * Entry for the StoryMap13 scene: it reports the WhiteStyle tag and its name, builds its view on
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
    public sealed class StoryMap13Scene : Hotfix.ChineseCharacter.StoryMap.StoryMapBaseScene
    {
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.WhiteStyle;
        protected override string SceneName()
        {
            return "StoryMap13";
        }
        protected override void OnInit()
        {
            // The view is not stored here; its own constructor creates and registers the mediator.
            new Hotfix.ChineseCharacter.StoryMap.StoryMap13SceneView(this);
        }
        protected override void OnAwake()
        {
            base.OnAwake();

            // Cleared before SetCurrentScene; the path passed matches StoryMap13SceneView.AB.
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap13.seg/storymap13.unity", LoadFrom.BabyBus, SceneTag);
        }
    }
}
