/*
 * Runs the 0x8282 interaction as a notice-driven block. InitWidget builds the scene widget and a
 * ConnectPipeControl. StartInteraction enables the prop camera and starts StartTalk, which moves
 * the camera, tweens the fix items, waits out an intro sound, and then hands the cameras and
 * OnFinish to the control and starts it. While the control runs, option-bar notices are forwarded
 * to it. When it calls OnFinish, EndTalk plays the closing effect and voice, restores the items,
 * stops the control, returns the camera and calls Finish.
 */
using Cysharp.Threading.Tasks;
using Babybus.CodingTools;
using Babybus.Evo.Gestures;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using UnityEngine.UI;
using PureMVC.Patterns.Mediator;
using PureMVC.Interfaces;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8282;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8282
{
    public class Interaction_0x8282_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x8282_Block";
        public ConnectPipeControl interactionControl;
        protected Interaction_0x8282_Widget _interactionWidget;
        /// <summary>
        /// Filled by CreateItemRotAndPosFix in InitWidget. StartTalk moves each item with
        /// ChangeToChange and EndTalk returns each with ChangeToOri, so both need InitWidget to
        /// have run first.
        /// </summary>
        private List<ItemRotAndPosFix> _itemList;

        public Interaction_0x8282_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x8282_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        /// <summary>
        /// After the base call, adds the three notice names that HandleNotices routes below, and
        /// returns that same list.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("z_0x8282cmds_down_option");
            _listenNotices.Add(InteractionStepCmds.MANUAL_OPTION_BACK);
            _listenNotices.Add(InteractionStepCmds.COMMON_OPTION_HINTED);
            return _listenNotices;
        }
        /// <summary>
        /// The base handles every notice first, then the three added ones are routed. A press
        /// passes args[0], which must be an OptionItem, to OnSelect; a manual return calls OnDrop;
        /// a hint replays the hint voice. These calls use interactionControl, which is only set in
        /// InitWidget.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "z_0x8282cmds_down_option":
                    //按下选项
                    interactionControl.OnSelect((OptionItem)args[0]);
                    break;
                case InteractionStepCmds.MANUAL_OPTION_BACK:
                    interactionControl.OnDrop();
                    break;
                case InteractionStepCmds.COMMON_OPTION_HINTED:
                    Audio.Voice.Play("z_0x8282.seg/audio/voice/vxzjie002.ogg");
                    break;
            }
        }
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x8282.seg/prefab/interaction_0x8282.prefab";
            _bookPageTexturePath = "z_0x8282.seg/texture/bookpage.png";
        }

        /// <summary>
        /// Order matters here. The control is attached to the widget's GameManage transform, so the
        /// widget must exist first. FindOutside, InitMap and LoadCharactEffect then run before
        /// CreateItemRotAndPosFix produces the item list.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x8282_Widget>(_interactionTrans);
            interactionControl = AddWidget<ConnectPipeControl>(_interactionWidget.GameManage.transform);
            interactionControl.FindOutside(_interactionTrans);
            interactionControl.InitMap(_interactionWidget);
            interactionControl.LoadCharactEffect(_character);
            _itemList = interactionControl.CreateItemRotAndPosFix(_interactionTrans);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Reports page-item setup complete, passing the dictionary from a new
            // PageItemInfo_0x8282 along with the widget's PageItems.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new PageItemInfo_0x8282().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // _audioType is assigned before calling the base, so the value is already in place
            // when base.GetAudioReady runs.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8282.z_0x8282_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            // The actual play starts only when StartTalk finishes its intro.
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            RefSObject.StartCor(StartTalk());
        }
        public override void Finish()
        {
            base.Finish();
        }
        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            // Also closes the common option bar after the base cleanup.
            base.CommonFinish();
            AppCore.UI.Close(UIs.WndCommonOptionBar);
        }

        /// <summary>
        /// The camera move (0.7 s) and the item tweens (0.5 s) start together. The wait is the
        /// intro sound's length plus 0.3 s; a 2 s clip gives 2.3 s. Only then is the control given
        /// the UI camera, the scene's main camera and OnFinish as its completion callback, and
        /// started.
        /// </summary>
        private IEnumerator StartTalk()
        {
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, interactionControl.CameraPoint, 0.7f);
            int count = _itemList.Count;
            for (int i = 0; i < count; i++)
            {
                _itemList[i].ChangeToChange(0.5f);
            }
            yield return Coro.Wait(Audio.Sound.Play("z_0x8282.seg/audio/voice/vxzjie001.ogg").Length + 0.3f);
            
            interactionControl.Init(AppCore.UI.uiCamera, AppCore.Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME).mainCameraWidget.Self_Camera, OnFinish);
            interactionControl.StartInteraction();
        }

        /// <summary>
        /// Completion callback handed to the control in StartTalk; it runs EndTalk as a coroutine.
        /// </summary>
        private void OnFinish()
        {
            RefSObject.StartCor(EndTalk());
        }
        /// <summary>
        /// After the closing voice plus 0.3 s, the items tween back over 0.5 s while the control
        /// stops and the camera returns to the widget's point over 0.5 s. The 0.8 s wait outlasts
        /// both tweens. The items are then set to their original state with zero duration before
        /// Finish.
        /// </summary>
        private IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            yield return Coro.Wait(Audio.Sound.Play("z_0x8282.seg/audio/voice/vxzjie009.ogg").Length + 0.3f);
            int count = _itemList.Count;
            for (int i = 0; i < count; i++)
            {
                _itemList[i].ChangeToOri(0.5f);
            }
            interactionControl.Stop();
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, _interactionWidget.CameraPoint.transform, 0.5f);
            yield return Coro.Wait(0.8f);
            for (int i = 0; i < count; i++)
            {
                _itemList[i].ChangeToOri(0f);
            }
            Finish();
        }
    }
}
