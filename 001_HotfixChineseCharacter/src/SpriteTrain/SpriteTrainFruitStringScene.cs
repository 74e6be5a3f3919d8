
/*
 * Defines the SpriteTrainFruitString scene, whose only setup is building its view in OnInit; it
 * returns the default tag and leaves awake and dispose empty.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainFruitStringScene : HotfixScene
    {
        public override XPI.Scene.Tag SceneTag => default(XPI.Scene.Tag);

        protected override string SceneName()
        {
            return "SpriteTrainFruitString";
        }

        // 初始化
        protected override void OnInit()
        {
            // The view is not kept in a field; it receives this scene through its constructor.
            new SpriteTrainFruitStringSceneView(this);
        }

        // 唤醒
        protected override void OnAwake()
        {
        }

        // 销毁
        protected override void OnDispose()
        {
        }
    }
}
