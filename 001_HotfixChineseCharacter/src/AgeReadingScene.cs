/*
 * Defines a hotfix scene that reports the AgeReading tag and scene name and creates its view
 * during initialization; awake and dispose add nothing of their own.
 */
namespace Hotfix.ChineseCharacter
{
    public sealed class AgeReadingScene : HotfixScene
    {
        public const string READY = "AgeReadingScene.Ready";

        /// <summary>
        /// 场景标签
        /// </summary>
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.AgeReading;

        /// <summary>
        /// 场景名称
        /// </summary>
        protected override string SceneName() => "AgeReading";

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void OnInit()
        {
            // The view receives the scene itself, and this class keeps no reference to it.
            new AgeReadingSceneView(this);
        }

        protected override void OnAwake()
        {
        }


        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
