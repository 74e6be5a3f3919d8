/*
 * Runs one character-learning interaction step on top of InteractionBaseBlock. The base class
 * drives the stages, and these overrides supply the prefab and page texture paths, create the
 * Interaction_0x592a_Widget and script the talk before and after the game. The widget receives the
 * character, the main scene camera and CompleteGame as its finish callback, so the game calls back
 * into EndTalk when it ends. Screen down and up notices reach the widget through HandleNotices.
 * CommonFinish closes the two UIs this block opened and cancels the widget's gesture tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter;
using System.Collections;
using Object = UnityEngine.Object;
using Type = System.Type;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592a
{
    public class Interaction_0x592a_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x592a_Block";

        private Interaction_0x592a_Widget _interaction_0x592a_Widget;
        private SceneCameraProxy _cameraProxy;

        public Interaction_0x592a_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x592a_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        #region 注册通知
        /// <summary>
        /// Adds the two screen event notices to the list the base builds, so HandleNotices receives
        /// them as well as the base set.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            _listenNotices.Add("screendowncmds_up_screen_event_triggered");
            return _listenNotices;
        }

        /// <summary>
        /// Base handling runs first. The two screen notices are then relayed as DownEvent and
        /// UpEvent on the widget, so InitWidget must already have created it.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "screendowncmds_down_screen_event_triggered":
                    _interaction_0x592a_Widget.DownEvent();
                    break;
                case "screendowncmds_up_screen_event_triggered":
                    _interaction_0x592a_Widget.UpEvent();
                    break;
            }
        }
        #endregion
        #region 第一阶段初始化配置
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x592a.seg/prefab/interaction_0x592a.prefab";
            _bookPageTexturePath = "z_0x592a.seg/texture/bookpage.png";
        }
        protected override void InitWidget()
        {
            base.InitWidget();
            _cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // The widget is also stored in _interactionWidget, which InitPageItem reads for
            // PageItems. Init hands it CompleteGame as the callback that ends the step.
            _interaction_0x592a_Widget = this.AddWidget<Interaction_0x592a_Widget>(_interactionTrans);
            _interactionWidget = _interaction_0x592a_Widget;
            _interaction_0x592a_Widget.Init(_character, _cameraProxy.mainCameraWidget.Self_Camera, CompleteGame);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the page item layout from PageItemInfo_0x592a together with the widget's
            // PageItems, so it relies on _interactionWidget having been set in InitWidget.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x592a().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned ahead of base.GetAudioReady, so the field already holds this step's audio
            // type when the base method runs.
            _audioType =
                typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x592a.z_0x592a_seg.audio);
            base.GetAudioReady();
        }
        #endregion
        #region 第二阶段初始化配置
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so this value replaces whatever the base assigned.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
            // Turns on the prop and upper UI cameras, then runs the intro sequence as a coroutine
            // on RefSObject.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            // Intro timing is 0.5 s, then UI and game setup, then 3 s, then the first voice clip
            // plus 0.3 s. With a 2 s clip, StartGame runs about 5.8 s after StartInteraction.
            yield return Coro.Wait(0.5f);
            // ShowUI is async void and not awaited, so InitGame runs right away while the bar
            // window is still loading.
            ShowUI();
            _interaction_0x592a_Widget.InitGame();
            yield return  Coro.Wait(3);
            float voice1Time = Audio.Voice.Play("z_0x592a.seg/audio/voice/vxztai001.ogg").Length;
            yield return Coro.Wait(voice1Time + 0.3f);
            _interaction_0x592a_Widget.bigElfW.SetElfAnim("Idle");
            // The screen check UI and the four screen event registrations come only after the
            // intro voice has finished.
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
            AppCore.Facade.SendNotification("screendowncmds_register_up_screen_event");
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
            AppCore.Facade.SendNotification("screendowncmds_register_up_screen_event_tv_enter");
            _interaction_0x592a_Widget.StartGame();
        }
        async void ShowUI()
        {
            await AppCore.UI.ShowAsync(UIs.WndNormalBar);
            if (Destroyed)
            //如果对象已经销毁则之后所有的工作将没有意义,ScriptEngine框架中Destroyed表示已经销毁
            {
                return;
            }

            // The progress bar total is taken from the widget's GetCount.
            SendNotification("interactionstepcmds_init_progress_bar",new Vector3(-815,56,0),"z_0x592a.seg/ui/tai.png", _interaction_0x592a_Widget.GetCount(), false);
            SendNotification("interactionstepcmds_show_progress_bar");
            SendNotification("interactionstepcmds_init_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
        }
        #endregion
        #region  第三阶段初始化配置 完成游戏初始化配置
        public void CompleteGame()
        {
            // Called by the widget through the callback given in InitWidget. It runs the ending
            // sequence as a coroutine.
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        /// <summary>
        /// Ending timing is 0.3 s, a 0.5 s camera move, the finish effect, 1.5 s, then the bar is
        /// hidden. The elf then speaks for the clip length plus 0.3 s, and Finish follows 0.8 s
        /// after the disappear call.
        /// </summary>
        IEnumerator EndTalk()
        {
            yield return  Coro.Wait(0.3f);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction_0x592a_Widget.CameraPoint.transform, 0.5f);
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return  Coro.Wait(1.5f);            
            SendNotification("interactionstepcmds_hide_progress_bar");
            _interaction_0x592a_Widget.bigElfW.SetElfAnim("Speak");
            yield return Coro.Wait(Audio.Voice.Play("z_0x592a.seg/audio/voice/vxztai004.ogg").Length+0.3f);
            _interaction_0x592a_Widget.bigElfW.SetSpeakStopAndDisappear(0.2f);
            yield return Coro.Wait(0.8f);
            Finish();
        }

        protected override void CommonFinish()
        {
            // Closes the bar and screen check UIs opened in ShowUI and StartTalk, and cancels any
            // pending gesture tip on the widget.
            base.CommonFinish();
            AppCore.UI.Close(UIs.WndNormalBar);
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            _interaction_0x592a_Widget.CancelGestureTip();
        }
        #endregion
    }
}
