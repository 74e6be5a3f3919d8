/*
 * Builds the sprite house view on init, and on awake registers Ready under the READY key, removing
 * that registration again on dispose.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.Homeland
{
    public sealed class HomelandSpriteHouseScene : HotfixScene
    {
        public const string READY = "HomelandSpriteHouse.Ready";

        public override Tag SceneTag => Tag.HomelandSpriteHouse;

        protected override string SceneName() => "HomelandSpriteHouse";

        protected override void OnInit()
        {
            new HomelandSpriteHouseSceneView(this);
        }

        protected override void OnAwake()
        {
            // With auto-ready turned off, Ready runs through the READY registration on the next
            // line.
            _autoReady = false;
            AppCore.Caster.Add(READY, Ready);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.Caster.Remove(READY);
        }
    }
}
