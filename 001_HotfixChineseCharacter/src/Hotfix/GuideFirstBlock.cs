/*
 * Runs a first-time guide in the vehicle world scene as a mediator driven entirely by
 * notifications. When the map reports the guide object, a widget is attached and the guide camera
 * is shown. A start notice then plays a timed sequence of guider animations and voice lines,
 * ending in a clickable gift box with a repeating hint voice. Clicking the box pops it and asks
 * for the guide item panel. After the first car is obtained, a finish sequence plays more voice
 * and split effects and sends the car to the map. The guide completes only on the next enter-map
 * notice.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class GuideFirstBlock : BlockMediator
    {
        /// <summary>
        /// The `new` keyword hides the base constant, and this string is passed to the base
        /// constructor as the mediator's registration name.
        /// </summary>
        public new const string NAME = "GuideFirstBlock";

        private GuideFirstWidget _guideWidget;

        private Camera _cam;

        /// <summary>
        /// Handle of the running guide coroutine. Each starter removes the previous handle first,
        /// so two sequences never drive the guider at once.
        /// </summary>
        private CoroutineID _currentCor;

        /// <summary>
        /// Repeating timer that replays the hint voice until the gift box is clicked or the
        /// mediator is removed.
        /// </summary>
        private ITimeHandler _clickHint;

        /// <summary>
        /// Set only when the finish sequence ends. Enter-map notices that arrive earlier are
        /// ignored.
        /// </summary>
        private bool _isWaitToComplete;
        
        public GuideFirstBlock() : base (NAME) {}

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "mapcmds_guide_first_instantiated",
                "guidefirstcmds_play_guide_item_complete",
                "guidefirstcmds_get_first_car",
                "guidefirstcmds_start_guide_first",
                "diyworkshopcmds_diy_ready",
                "vehicleworldcmds_enter_map"
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "mapcmds_guide_first_instantiated":
                    // args[0] is taken as the Transform of the instantiated guide object. Every
                    // later notice uses `_guideWidget`, so this notice must come first.
                    _guideWidget = AddWidget<GuideFirstWidget>(args[0] as Transform);
                    // A blend time of zero makes the switch to the guide virtual camera a cut
                    // rather than a transition.
                    SendNotification("camerascmds_set_cam_blend_time", 0.0f);
                    _guideWidget.ShowVCamera();
                    SendNotification("mapcmds_go_to_quick_assemble");
                    break;
                case "guidefirstcmds_play_guide_item_complete":
                    AppCore.UI.Hide(UIs.WndGuideFirst);
                    _guideWidget.SetGuideInPosition();
                    _guideWidget.HideVCamera();
                    break;
                case "guidefirstcmds_get_first_car":
                    // Stops any guide coroutine still running before the finish sequence starts.
                    // The finish coroutine's handle is not kept in `_currentCor`.
                    if (_currentCor != null) 
                        SGlobal.CurrentScene.Coroutine.Remove(_currentCor);
                    _guideWidget.GuiderPlayIdle();
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayFinishGuide());
                    break;
                case "guidefirstcmds_start_guide_first":
                    PlayGuide();
                    break;
                case "diyworkshopcmds_diy_ready":
                    SendNotification("guidefirstcmds_guide_first_ready");
                    break;
                case "vehicleworldcmds_enter_map":
                    if (_isWaitToComplete)
                    {
                        // The flag is cleared before `Complete` runs, so a repeated enter-map
                        // notice cannot complete the guide twice.
                        _isWaitToComplete = false;
                        Complete();
                    }
                    break;
            }
        }

        protected override void OnRegistered()
        {
            var sceneView = ViewComponent as VehicleWorldSceneView;
            _cam = sceneView.MainCamera_Camera;
            // Marks the game as being in the first guide. `Complete` clears this flag again.
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").isInGuideFirst = true;
            LoadPanel();
        }

        protected override void OnRemoved()
        {
            // Stops whatever coroutine and hint timer are still active, so nothing touches the
            // widget after removal.
            if (_currentCor != null) 
                SGlobal.CurrentScene.Coroutine.Remove(_currentCor);
            if (_clickHint != null) 
                SGlobal.CurrentScene.Time.Remove(_clickHint);
        }
        
        private void PlayGuide()
        {
            if (_currentCor != null) 
                SGlobal.CurrentScene.Coroutine.Remove(_currentCor);
            _currentCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayGuideCor());
            // Records an analytics count for the guide start.
            EventStatisticsTool.EventStatisticsCount("YXQC0001");
            Audio.Bgm.PlayAsync("vehicleworld/audio/bgm/bgms6900001.ogg", Token);
        }

        private IEnumerator PlayGuideCor()
        {
            _guideWidget.ShowGuide();
            _guideWidget.GuiderPlayShow();
            yield return Coro.Wait(4.5f);
            _guideWidget.GuiderPlayTalk();
            // The wait equals the clip's length, so the talk animation lasts for the whole voice
            // line.
            yield return Coro.Wait(Audio.Voice.Play("$voice/vs6901002.ogg").Length);
            _guideWidget.GuiderPlayIdle();
            yield return Coro.Wait(0.3f);
            _guideWidget.GuiderPlayTakeOut();
            yield return Coro.Wait(0.5f);
            _guideWidget.ShowGiftBox();
            yield return Coro.Wait(0.5f);
            // The click target is the gift box's first child, and clicking it calls
            // `ClickGiftBox`.
            AddWidget<ObjBtnWidget>(_guideWidget.giftBox.GetChild(0)).SetClickCallback(ClickGiftBox);
            // Waits five seconds in total before showing the click hint.
            yield return Coro.Wait(1.5f + 3.5f);
            // The hint is placed by projecting the box child's world position through the main
            // camera to screen coordinates.
            SendNotification("appcmd_show_click_guide", _cam.WorldToScreenPoint(_guideWidget.giftBox.GetChild(0).position));
            // The interval is the clip length plus 5. For example, a 3-second clip plays here and
            // then replays every 8 seconds, leaving 5 seconds of silence between plays.
            float time = Audio.Voice.Play("$voice/vs6901005.ogg").Length + 5;
            _clickHint = SGlobal.CurrentScene.Time.AddInterval(SGlobal.CurrentScene, PlayHintVoice, time);
        }

        private void PlayHintVoice()
        {
            Audio.Voice.Play("$voice/vs6901005.ogg");
        }

        private void ClickGiftBox(ObjBtnWidget giftBoxWidget)
        {
            // Clearing the callback and disabling the button first stops a second click from
            // starting `PlayPopGift` again.
            giftBoxWidget.SetClickCallback(null);
            giftBoxWidget.SetEnable(false);
            
            // Stops `PlayGuideCor` if the click came before its last step.
            if (_currentCor != null) 
                SGlobal.CurrentScene.Coroutine.Remove(_currentCor);
            SendNotification("appcmd_hide_guide");
            if (_clickHint != null) 
                SGlobal.CurrentScene.Time.Remove(_clickHint);
            _currentCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayPopGift());
            EventStatisticsTool.EventStatisticsCount("YXQC0002");
        }

        private IEnumerator PlayPopGift()
        {
            _guideWidget.PlayPopGiftBox();
            yield return Coro.Wait(0.1f);
            _guideWidget.HideGiftBox();
            yield return Coro.Wait(0.1f);
            PlayGuideItemPanel();
        }

        private void PlayGuideItemPanel()
        {
            SendNotification("guidefirstcmds_play_guide_item");
            // A 0.35-second blend makes leaving the guide camera a smooth move, unlike the cut
            // used on instantiation.
            SendNotification("camerascmds_set_cam_blend_time", 0.35f);
            _guideWidget.HideVCamera();
            if (_currentCor != null) 
                SGlobal.CurrentScene.Coroutine.Remove(_currentCor);
            _currentCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayTalkOptions());
        }

        private IEnumerator PlayTalkOptions()
        {
            yield return Coro.Wait(0.6f);
            _guideWidget.GuiderPlayIdle();
        }

        private IEnumerator PlayFinishGuide()
        {
            yield return Coro.Wait(0.5f);
            _guideWidget.GuiderPlayTalk();
            float time = Audio.Voice.Play("$voice/vs6901003.ogg").Length;
            // Adds a 0.1-second gap after the clip before the next voice line and the split
            // effects.
            yield return Coro.Wait(time + 0.1f);
            time = Audio.Voice.Play("$voice/vs6901042.ogg").Length;
            // The guide window stays shown while the split effects play, for the length of the
            // second clip.
            AppCore.UI.Show(UIs.WndGuideFirst);
            SendNotification("guidefirstcmds_play_splits");
            yield return Coro.Wait(time);
            SendNotification("guidefirstcmds_play_splits_out");
            _guideWidget.GuiderPlayIdle();
            yield return Coro.Wait(0.7f);
            // The window closes 0.7 seconds after the splits-out notice, giving the out effect
            // time to finish.
            AppCore.UI.Close(UIs.WndGuideFirst);
            _guideWidget.GuiderPlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("$voice/vs6901004.ogg").Length);
            _guideWidget.GuiderPlayIdle();
            yield return Coro.Wait(0.3f);
            _guideWidget.HideGuider();
            SendNotification("guidefirstcmds_guide_first_car_goto_map");
            // From here the guide waits for the enter-map notice to call `Complete`.
            _isWaitToComplete = true;
        }
        
        private void Complete()
        {
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").isInGuideFirst = false;
            _guideWidget.Dispose(false);
            SendNotification("guidefirstcmds_guide_first_complete");
        }
        
        /// <summary>
        /// Called from `OnRegistered` without being awaited, so registration finishes while the
        /// window is still being shown.
        /// </summary>
        private async void LoadPanel()
        {
            await AppCore.UI.ShowAsync(UIs.WndGuideFirst);
        }
    }
}
