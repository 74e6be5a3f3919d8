/*
 * Runs the magic-potion game in its dessert variant. Before the base loads widgets, it sets the
 * proxy's scene type to dessert, so the dessert monster house is chosen, then loads the dessert
 * sound clips.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingMagicPotionDessertSceneMediator : UnitTestingMagicPotionBaseMediator
    {
        public const string NAME = "UnitTestingMagicPotionDessertSceneMediator";
        private readonly UnitTestingMagicPotionDessertSceneView _view;
        private readonly SScene _sscene;
        
        public UnitTestingMagicPotionDessertSceneMediator(object viewComponent, SScene scene) : 
            base(NAME, viewComponent)
        {
            _view = viewComponent as UnitTestingMagicPotionDessertSceneView;
            _sscene = scene;
        }
        
        protected override async UniTask LoadWidgets()
        {
            // This must come before the base call, because the base picks the house prefab from
            // this value.
            _magicPotionProxy.CurrentSceneType = SceneType.MagicPotion_dessert;
            await base.LoadWidgets().SuppressCancellationThrow();
            if(Destroyed)
                return;
            // These clips are loaded in addition to the shared ones loaded in OnInitWidget, and
            // are skipped if the mediator was destroyed while loading.
            LoadAllAudioClip(GetAllAudioAddress());
        }
        
        private List<string> GetAllAudioAddress()
        {
            var list = new List<string>();
            list.AddRange(R.Main.UnitTesting.unittestingmagicpotiondessert_seg.audio.sound.all);
            return list;
        }
    }
}
