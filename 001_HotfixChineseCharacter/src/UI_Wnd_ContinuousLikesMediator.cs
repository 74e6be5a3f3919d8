/*
 * Shows a streak celebration when the settlement notice reports a count of 3 or 6. It loads three
 * sprites for that count into the view, brings the window to the front, plays a sound and a voice
 * line, waits until the voice has finished, then hides the celebration content. Each await is
 * followed by a Destroyed check, so nothing touches the view after the mediator is torn down.
 */
using System.Collections.Generic;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using static XPI.Res;

namespace Hotfix.ChineseCharacter {
    public class UI_Wnd_ContinuousLikesMediator : ViewMediator {
        public new const string NAME = "UI_Wnd_ContinuousLikesMediator";

        private readonly UI_Wnd_ContinuousLikesView _view;

        public UI_Wnd_ContinuousLikesMediator(object viewComponent)
            : base(NAME, viewComponent) {
            _view = viewComponent as UI_Wnd_ContinuousLikesView;
        }

        public override List<string> ListenNotices() {
            var notices = new List<string>
            {
                "settlementcmds_show_continuous_likes",
                "settlementcmds_hide_continuous_likes"
            };

            return notices;
        }

        /// <summary>
        /// Only the show notice is acted on; its first argument must be a boxed int, or the cast
        /// throws.
        /// </summary>
        public override void HandleNotices(string name, params object[] args) {
            switch (name) {
                case "settlementcmds_show_continuous_likes":
                    Show((int)args[0]);
                    break;
            }
        }

        async void Show(int count) {

            // Any other count is ignored; e.g. 6 selects the sign6, signx6 and number6 sprites,
            // the 01048 sound and the 00032 voice.
            if (count == 3 || count == 6) {
                _view.transform.SetAsLastSibling();

                if (count == 3 || count == 6) {
                    await LoadSprite(count.ToString());
                }

                if (Destroyed)
                    return;

                _view.Bg.SetActive(true);
                Audio.Sound.Play(count == 3 ? "_segment/audio/sound/sfxcgty01047.ogg" : "_segment/audio/sound/sfxcgty01048.ogg", false);
                _view.All.SetActive(true);
                var aa = Audio.Voice.Play(count == 3 ? "_segment/audio/voice/vhzty00031.ogg" : "_segment/audio/voice/vhzty00032.ogg", false);
                // Waits for the voice clip's length plus 0.2 s; cancelling through Token ends the
                // wait without an exception, and the Destroyed check then decides whether to hide.
                await UniTask.DelaySeconds(aa.Length + 0.2f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();

                if (Destroyed)
                    return;

                _view.All.SetActive(false);


            }
        }

        /// <summary>
        /// Loads the three images one after another and stops at the first cancellation or
        /// teardown; a load that returns no sprite leaves that image's current sprite in place.
        /// </summary>
        private async UniTask LoadSprite(string num) {
            var tuple = await AppCore.Res.LoadAsync<UnityEngine.Sprite>($"_segment/ui/continuouslikes/sign{num}.png", Token).AsUniTask().SuppressCancellationThrow();
            var canceled = tuple.Item1;
            var aRes = tuple.Item2;
            if (Destroyed || canceled) return;
            if (aRes?.Result != null) _view.Sign_Image.sprite = aRes.Result;

            tuple = await AppCore.Res.LoadAsync<UnityEngine.Sprite>($"_segment/ui/continuouslikes/signx{num}.png", Token).AsUniTask().SuppressCancellationThrow();
            canceled = tuple.Item1;
            aRes = tuple.Item2;
            if (Destroyed || canceled) return;
            if (aRes?.Result != null) _view.SignX_Image.sprite = aRes.Result;

            tuple = await AppCore.Res.LoadAsync<UnityEngine.Sprite>($"_segment/ui/continuouslikes/number{num}.png", Token).AsUniTask().SuppressCancellationThrow();
            canceled = tuple.Item1;
            aRes = tuple.Item2;
            if (Destroyed || canceled) return;
            if (aRes?.Result != null) _view.Number_Image.sprite = aRes.Result;
        }

        public override void OnInitData() {
        }

        public override void OnInitWidget() {

        }

        protected override void OnRegistered() {
        }

        protected override void OnRemoved() {
        }
    }
}
