/*
 * Registers the dig-treasures training scene under the sprite-train tag. On init it creates the
 * scene view and passes itself in; its awake and dispose hooks do nothing.
 */
using Babybus.Evo.ScriptEngine;
using XPI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    [HotfixType]
	public sealed class SpriteTrainDigTreasuresScene : HotfixScene
    {
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.SpriteTrain;

        protected override string SceneName()
        {
            return "SpriteTrainDigTreasures";
        }

        protected override void OnInit()
        {
            new SpriteTrainDigTreasuresSceneView(this);
        }

        protected override void OnAwake()
        {
          
        }

        protected override void OnDispose()
        {
        
        }
    }
}
