/*
 * Hosts the history story scene: OnInit builds the scene view, which creates and registers the
 * mediator. OnAwake turns off automatic readiness and subscribes Ready to the READY broadcast, so
 * the scene reports ready only once READY is sent. OnDispose removes that subscription.
 */
using PureMVC.Interfaces;
using XPI;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.History
{
    public sealed class HistoryStoryScene : HotfixScene
    {
        public const string READY = "HistoryStory.Ready";

        public override Tag SceneTag
        {
            get { return Tag.ChineseCharacter; }
        }

        protected override string SceneName()
        {
            return "HistoryStory";
        }

        protected override void OnInit()
        {
            new HistoryStorySceneView(this);
        }

        protected override void OnAwake()
        {
            // With automatic readiness off, the scene waits for the READY broadcast that the
            // mediator sends after its main frame is shown.
            _autoReady = false;

            AppCore.Caster.Add(READY, Ready);
        }

        protected override void OnDispose()
        {
            AppCore.Caster.Remove(READY, Ready);
        }
    }
}
