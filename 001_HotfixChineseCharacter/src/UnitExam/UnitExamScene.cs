/*
 * Defines the unit exam scene. It names the scene UnitExam, creates its view, and turns off
 * automatic readiness, so the scene becomes ready only when UnitExam.Ready is cast.
 */
using Hotfix.ChineseCharacter.Main;
using Hotfix.Table;
using static XPI.Scene;


namespace Hotfix.ChineseCharacter.UnitExam
{
	public sealed class UnitExamScene : HotfixScene
    {
        public override Tag SceneTag
        {
            get { return Tag.None; }
        }

        public const string READY = "UnitExam.Ready";

        protected override string SceneName()
        {
            return "UnitExam";
        }

        protected override void OnInit()
        {
            new UnitExamSceneView(this);
        }

        protected override void OnAwake()
        {
            _autoReady = false;
            AppCore.Caster.Add(READY, Ready);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unsubscribing on dispose stops the Ready handler of a disposed scene from running.
            AppCore.Caster.Remove(READY, Ready);
        }
    }
}
