/*
 * Shows the boat game's retry panel. Initialize binds two click widgets: the close one sends a
 * notification to show the back panel, and the retry one sends a restart notification with false.
 * It also finds the scale point under the retry button. ShowFailPanel activates the panel, starts
 * an endless pulse and plays a voice clip. HideFailPanel deactivates the panel, stops the pulse
 * and restores the resting scale.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlBoatFailPanelWidget : BaseWidget
    {
        //关闭游戏
        private HlNormalClickBaseWidget _closeButton;
        //重玩按钮
        private HlNormalClickBaseWidget _reTryButton;
        //缩放点
        private Transform _scalePoint;

        private CoroutineID _loopVoice;

        protected HlBoatFailPanelWidget(Transform transform)
                : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        protected override void Initialize()
        {
            base.Initialize();
            _closeButton = AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("关闭", transform).transform);
            _closeButton.SetClickCallback(() =>
            {
                AppCore.Facade.SendNotification("homelanddragonboatcmds_show_cheat_back_panel");
            });
            _reTryButton = AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("再试一次", transform).transform);
            _reTryButton.SetClickCallback(() =>
            {
                AppCore.Facade.SendNotification("homelanddragonboatcmds_re_start_game_boat", false);
            });
            // Child of the "再试一次" object; this is the only transform the pulse tween scales.
            _scalePoint = BaseView.FindObject("再试一次/再试一次缩放点", transform).transform;
        }

        /// <summary>
        /// 展示失败面板
        /// </summary>
        public void ShowFailPanel()
        {
            gameObject.SetActive(true);
            StartTip(0);
            Audio.Voice.Play("homelandaudio.seg/homelandcandysprite/audio/voice/vjld05018.ogg");
        }

        /// <summary>
        /// 隐藏失败界面
        /// </summary>
        public void HideFailPanel()
        {
            gameObject.SetActive(false);
            // Killing the tween without completing it means the OnComplete callbacks in StartTip
            // never run, and that is what ends its self-repeating chain.
            _scalePoint.DOKill(false);
            // 1.25 is the rest scale each pulse returns to, so the next ShowFailPanel starts from
            // the same size even if the panel was hidden mid-pulse.
            _scalePoint.localScale = Vector3.one * 1.25f;
        }

        private void StartTip(float delay)
        {
            // Each cycle grows to 1.4 over 0.2 s after the delay, then eases back to 1.25 over 0.2
            // s and calls itself with a 0.2 s delay, so after the first cycle a pulse repeats
            // every 0.6 s; SetLink ties both tweens to this GameObject's lifetime.
            _scalePoint.DOScale(Vector3.one * 1.4f, 0.2f).SetDelay(delay).OnComplete(() =>
            {
                _scalePoint.DOScale(Vector3.one * 1.25f, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    StartTip(0.2f);
                }).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        private IEnumerator VoiceTip()
        {
            while (true)
            {
                yield return Coro.Wait(5);
                yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandcandysprite/audio/voice/vjld05018.ogg").Length);
            }
        }
    }
}
