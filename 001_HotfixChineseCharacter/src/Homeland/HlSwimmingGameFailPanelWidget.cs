#if !LOGIC_SERVER

using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSwimmingGameFailPanelWidget : BaseWidget
    {
        private HlNormalClickBaseWidget _closeButton;

        private HlNormalClickBaseWidget _reTryButton;

        private Transform _scalePoint;

        private ILRSCoroutine.CoroutineID _loopVoice;

        protected override void Initialize()
        {
            base.Initialize();

            _closeButton = AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("关闭",transform).transform);
            _closeButton.SetClickCallback(() =>
            {
                AppCore.Facade.SendNotification("homelandswimminggamecmds_show_cheat_back_panel");
            });
            
            _reTryButton = AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("再试一次", transform).transform);
            _reTryButton.SetClickCallback(() =>
            {
                AppCore.Facade.SendNotification("homelandswimminggamecmds_re_start_game_stage",false);
            });
            _scalePoint = BaseView.FindObject("再试一次/再试一次缩放点",transform).transform;
        }

        public void ShowFailPanel()
        {
            gameObject.SetActive(true);
            StartTip(0);
            Audio.Voice.Play("homelandaudio.seg/homelandcandysprite/audio/voice/vjld05018.ogg", false);
        }

        public void HideFailPanel()
        {
            gameObject.SetActive(false);
            _scalePoint.DOKill(false);
            _scalePoint.localScale = Vector3.one * 1.25f;
        }

        private void StartTip(float delay)
        {
            _scalePoint.DOScale(Vector3.one * 1.4f, 0.2f).SetDelay(delay).OnComplete(() =>
            {
                _scalePoint.DOScale(Vector3.one * 1.25f, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    StartTip(0.2f);
                }).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        private IEnumerator VoiceTip()
        {
            while (true)
            {
                yield return Coro.Wait(5f);
                yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandcandysprite/audio/voice/vjld05018.ogg", false).Length);
            }
        }
        
        protected HlSwimmingGameFailPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
#endif
