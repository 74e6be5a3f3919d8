/*
 * Defines the candy-sprite gameplay scene: it reports the scene name and creates its scene view on
 * init.
 */
using Hotfix.ChineseCharacter.Homeland;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 糖果屋场景-棒棒糖栏目
    /// </summary>
    public sealed class HomelandCandySpriteScene : HotfixScene
    {
        /// <summary>
        /// The scene is tagged as gameplay.
        /// </summary>
        public override Tag SceneTag => Tag.Gameplay;

        protected override string SceneName()
        {
            return "HomelandCandySprite";
        }

        protected override void OnInit()
        {
            new HomelandCandySpriteSceneView(this);
        }

        protected override void OnAwake()
        {
            
        }

        protected override void OnDispose()
        {

        }
    }
}
