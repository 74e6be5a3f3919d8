/*
 * Mediator for the ocean level. On widget loading, it marks the shared proxy's scene type as ocean
 * and runs the base loading. Unless the mediator was destroyed meanwhile, it then loads every
 * ocean sound clip. Cancellation of the base load is suppressed, not thrown, so only the Destroyed
 * check prevents audio loading after teardown.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.R.Main.UnitTesting;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingMagicPotionOceanSceneMediator : UnitTestingMagicPotionBaseMediator
    {
        public new const string NAME = "UnitTestingMagicPotionOceanSceneMediator";
        readonly UnitTestingMagicPotionOceanSceneView _view;
        readonly SScene _sscene;

        public UnitTestingMagicPotionOceanSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as UnitTestingMagicPotionOceanSceneView;
            _sscene = scene;
        }

        protected override async UniTask LoadWidgets()
        {
            // This must come before the base load is awaited, so that code reading the proxy
            // during it sees the ocean type.
            _magicPotionProxy.CurrentSceneType = SceneType.MagicPotion_ocean;
            await base.LoadWidgets().SuppressCancellationThrow();

            if (Destroyed)
                return;
            LoadAllAudioClip(GetAllAudioAddress());
        }
        
        /// <summary>
        /// Copies the generated list of ocean sound addresses into a new list.
        /// </summary>
        private List<string> GetAllAudioAddress()
        {
            var list = new List<string>();
            list.AddRange(unittestingmagicpotionocean_seg.audio.sound.all);
            return list;
        }
    }
}
