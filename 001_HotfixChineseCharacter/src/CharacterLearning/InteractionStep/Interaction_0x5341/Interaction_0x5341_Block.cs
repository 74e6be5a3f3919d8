/*
 * Runs one interaction step in which the player shoots character targets. The base class calls the
 * overrides to fill in asset paths, create the widget and the shoot-target control, send the
 * page-item configuration and pick the audio type. When the step starts, the prop camera is
 * enabled and the StartTalk coroutine shows a guide target. It then waits until ShowBar has set
 * _isBarShow, builds the progress bar and hands control to the control's own loop. The control's
 * completion callback runs EndTalk, which hides the progress bar, plays a closing voice and
 * effect, and calls Finish.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5341
{
    /// <summary>
    /// 互动类型0X5341-Block。
    /// </summary>
    public class Interaction_0x5341_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5341_Block";

        #region PF处理区域


        /// <summary>
        /// 控制柜
        /// </summary>
        public ShootCharacterTargetControl interactionControl;

        /// <summary>
        /// 是否打开了Bar
        /// </summary>
        private bool _isBarShow = false;

        /// <summary>
        /// 场景相机代理类
        /// </summary>
        private SceneCameraProxy _cameraProxy;

        #endregion


        public Interaction_0x5341_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5341_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        #region 基础内容区域

        /// <summary>
        /// Fills the base class's path fields for the interaction prefab and the book page texture.
        /// </summary>
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5341.seg/prefab/interaction_0x5341.prefab";
            _bookPageTexturePath = "z_0x5341.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // The widget must exist before the control, because the control is attached to the
            // widget's Shoot child; the cached camera proxy is later used in StartChangeToDoctor.
            _interactionWidget = AddWidget<Interaction_0x5341_Widget>(_interactionTrans);
            interactionControl = AddWidget<ShootCharacterTargetControl>(((Interaction_0x5341_Widget)_interactionWidget).Shoot.transform);
            _cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the ten-entry table from a fresh PageItemInfo_0x5341 together with the
            // widget's PageItems, so both are configured in one notification.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5341().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // _audioType is assigned before the base call so that base.GetAudioReady sees this
            // step's audio type.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5341.z_0x5341_seg.audio);
            base.GetAudioReady();
        }

        #endregion

        #region 玩法循环区域

        protected override void InitInteraction()
        {
            base.InitInteraction();

            //不需要抢讲
            _isNeedInteractionCharacter = false;
            // ShowBar is not awaited, so StartTalk polls _isBarShow to learn when the bar window
            // is up.
            ShowBar();
        }

        /// <summary>
        /// The result is reported only through _isBarShow, and the flag stays false when the block
        /// is Destroyed while the window is still opening.
        /// </summary>
        private async void ShowBar()
        {
            await AppCore.UI.ShowAsync(UIs.WndNormalBar);
            if (!Destroyed)
            {
                _isBarShow = true;
            }
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // The coroutine runs on RefSObject, after the prop camera has been enabled.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }


        /// <summary>
        /// 通用结算方法
        /// </summary>
        protected override void CommonFinish()
        {
            base.CommonFinish();
            // Closes the bar window that ShowBar opened.
            AppCore.UI.Close(UIs.WndNormalBar);
        }
        #endregion

        #region 环节一

        IEnumerator StartTalk()
        {
            //指导手指
            interactionControl.GenerateGuideTarget(_character);
            // Waits 0.8 s for the guide target, then checks the bar flag every 0.1 s.
            yield return Coro.Wait(.8f);
            while (_isBarShow == false)
            {
                yield return Coro.Wait(.1f);
            }

            //初始化目标进度条
            if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(_character))
            {
                // In the reused case the bar has no icon and gets a separate text notification for
                // _character; both branches place it at (-717, 54, 0) with the control's target
                // count as its total.
                AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", new Vector3(-717, 54, 0), null, interactionControl.GetTargetCount(), false);
                AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_text", _character);
            }
            else
            {
                AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", new Vector3(-717, 54, 0), "z_0x5341.seg/ui/mark.png", interactionControl.GetTargetCount(), false);
            }


            yield return Coro.Wait(0.7f);
            // Starts the control 0.7 s after the progress bar has been set up.
            StartChangeToDoctor();
        }

        private void StartChangeToDoctor()
        {
            // Init must come before StartInteraction; the callback passed here is what eventually
            // starts EndTalk, and the main camera is handed to the control.
            interactionControl.Init(() =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            }, _cameraProxy.mainCameraWidget.Self_Camera);
            interactionControl.StartInteraction();
        }

        #endregion

        #region 环节二


        private IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");

            yield return Coro.Wait(0.5f);

            // Play returns the clip, and its Length makes the wait last exactly as long as the
            // voice line.
            yield return Coro.Wait(Audio.Voice.Play("z_0x5341.seg/audio/voice/vxzshi002.ogg", false).Length);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");

            yield return Coro.Wait(2f);
            // Leaves 2 s for the finish effect before Finish ends the step.
            Finish();
        }
        #endregion




    }
}
