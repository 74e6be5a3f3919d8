/*
 * Shows a finish effect with a sound on request and hides it on its own after 2 seconds, or
 * earlier when the hide notice arrives. At registration it adjusts the effect's scale and offset
 * for less elongated screens, using the ratio of the longer screen side to the shorter one.
 */
using System.Collections.Generic;
using ILRuntime.Redstone;
using PureMVC.Patterns;
using UnityEngine;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_FinishEffectMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_FinishEffectMediator";
        private readonly UI_Wnd_FinishEffectView _view;

        /// <summary>
        /// Timeout handle from the latest ShowEffect; HideEffect removes it so the auto-hide does
        /// not fire later.
        /// </summary>
        protected ITimeHandler _finishEffectTimeHandler;
        
        public UI_Wnd_FinishEffectMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_FinishEffectView;
        }

        public override List<string> ListenNotices()
        {
            var name = new List<string>();
            name.Add("characterlearningcmds_show_finish_effect");
            name.Add("characterlearningcmds_hide_finish_effect");
            return name;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "characterlearningcmds_show_finish_effect":
                    ShowEffect();
                    break;
                case "characterlearningcmds_hide_finish_effect":
                    HideEffect();
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            // The longer side is divided by the shorter one, so portrait and landscape give the
            // same ratio (for example, 1024x768 or 768x1024 gives about 1.333).
            float screenRatio = Screen.width > Screen.height ? (float)Screen.width / (float)Screen.height : (float)Screen.height / (float)Screen.width;
            // For example, 1920x1080 (1.778) keeps the prefab layout; 1024x768 (1.333) scales the
            // effect by 1.3 and, since 1.333 is not below 1.05, raises its bottom offset to 200. A
            // nearly square screen under 1.05 gets 400 instead.
            if (screenRatio < 1.3833333f)
            {
                RectTransform effectRect = _view.FinishEffect.GetComponent<RectTransform>();
                effectRect.localScale = Vector3.one * 1.3f;
                if (screenRatio < 21f / 20f)
                {
                    effectRect.offsetMin = new Vector2(0,400);
                }
                else
                {
                    effectRect.offsetMin = new Vector2(0,200);
                }
            }
        }

        protected override void OnRemoved()
        {
        }

        private void ShowEffect()
        {
            _view.FinishEffect.SetActive(true);
            // Turns the effect off 2 seconds later on the current scene's timer; the handle is
            // kept so HideEffect can cancel it.
            _finishEffectTimeHandler = ILRSTunnel.CurrentScene.Time.AddTimeout(ILRSTunnel.CurrentScene, () =>
            {
                _view.FinishEffect.SetActive(false);
            }, 2f, true);
            // The sound is started without looping at the same time as the effect; HideEffect
            // stops it by looking it up with the same path.
            Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgxzty020.ogg", false);
        }

        private void HideEffect()
        {
            _view.FinishEffect.SetActive(false);
            // Cancels the pending auto-hide from ShowEffect.
            ILRSTunnel.CurrentScene.Time.Remove(_finishEffectTimeHandler);

            // The sound is stopped only if its info exists and it is still playing.
            IAudioPlaybackInfo effectInfo = Audio.Sound.GetInfo("_segment#characterlearningmanager/audio/sound/sfxcgxzty020.ogg");
            if (effectInfo != null && effectInfo.IsPlaying)
            {
                effectInfo.Stop(false, true);
            }
        }
    }
}
