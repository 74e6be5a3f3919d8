/*
 * Mediator for the grass level. On widget loading, it marks the shared proxy's scene type as
 * grass, then runs the base loading. Unless the mediator was destroyed in the meantime, it then
 * loads every grass sound clip. A cancelled base load is suppressed instead of thrown, so the
 * Destroyed check is what stops work after teardown.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.R.Main.UnitTesting;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingMagicPotionGrassSceneMediator : UnitTestingMagicPotionBaseMediator
    {
        public new const string NAME = "UnitTestingMagicPotionGrassSceneMediator";
        readonly UnitTestingMagicPotionGrassSceneView _view;
        readonly SScene _sscene;

        public UnitTestingMagicPotionGrassSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as UnitTestingMagicPotionGrassSceneView;
            _sscene = scene;
        }

        protected override async UniTask LoadWidgets()
        {
            // This is set before awaiting the base load, so anything that reads the proxy during
            // that load sees the grass type.
            _magicPotionProxy.CurrentSceneType = SceneType.MagicPotion_grass;
            await base.LoadWidgets().SuppressCancellationThrow();

            if (Destroyed)
                return;
            LoadAllAudioClip(GetAllAudioAddress());
        }
        
        /// <summary>
        /// Copies the generated list of grass sound addresses into a new list.
        /// </summary>
        private List<string> GetAllAudioAddress()
        {
            var list = new List<string>();
            list.AddRange(unittestingmagicpotiongrass_seg.audio.sound.all);
            return list;
        }
    }
}
