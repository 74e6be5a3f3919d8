/*
 * Drives the training entry button on the story map. Initialize caches the TrainingProxy.
 * EnterScene plays a voice that carries across the scene change, then has that proxy load the room
 * scene with this widget's asset utility and segment proxy. Two helpers show and hide the button's
 * effect holder.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

using static XPI.Aud;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class EntryButtonTrainingWidget : EntryButtonBaseWidget
    {
        public const string AB = "_com#storymap/prefab/ui/entrybutton/entrybuttontraining.prefab";
        
        private TrainingProxy _trainingProxy;
        
        public EffectHolder Button_EffectHolder { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();
            _trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>(nameof(TrainingProxy));
            
        }

        protected EntryButtonTrainingWidget(UnityEngine.Transform transform) : base(transform) { }
        
        #region build-in
        protected override void InitFinder() {
            base.InitFinder();
            Button_EffectHolder = Button.GetComponent<EffectHolder>();
        }
        
        private void HideTipsEffect()
        {
            EffectManager.HideHolders(Button_EffectHolder.name, Button_EffectHolder.gameObject);
        }
        #endregion
        
        protected override async void EnterScene()
        {
            (await Audio.Voice.PlayAsync(
                 "_com#storymap/audio/voice/vdt00004.ogg", Token))
                .MarkAsCrossSceneAudio();//切换场景音频淡出操作
            
            // Runs only after the awaited voice call has returned.
            _trainingProxy.EnterRoomScene(_assetUtility, _segmentProxy);
        }

        private async void ShowTipsEffect()
        {
            var effectRes = await AppCore.Res.LoadAsync<GameObject>(Button_EffectHolder.Address, Token);
            if (effectRes.IsLoaded)
            {
                EffectManager.ShowHolders(Button_EffectHolder.name, Button_EffectHolder.gameObject);
                // The effect is shown only if its asset loaded, and is hidden again after 3
                // seconds. SetLink ties the tween to the holder's GameObject, so destroying that
                // object kills the pending hide.
                DOTween.Sequence().AppendInterval(3f).AppendCallback(
                    () => 
                    {
                        EffectManager.HideHolders(Button_EffectHolder.name, Button_EffectHolder.gameObject);
                    }).SetLink(Button_EffectHolder.gameObject);
            }
        }
        
    }
}
