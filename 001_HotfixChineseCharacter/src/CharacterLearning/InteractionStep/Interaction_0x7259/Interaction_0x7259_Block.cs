/*
 * Runs a tooth interaction step in which the boy character talks, the child plays a pull-out game
 * and then a put-in game, and the boy celebrates before the step finishes. InitWidget builds three
 * tooth items, a fluoroscopy view, either the TV or the non-TV pull-out control, the put-in
 * control and the boy. Control then passes through StartTalk, the pull-out control's completion
 * callback, one PUT_ON_TOOTH notice per placed tooth, WaitToFinish and EndTalk, and ends in
 * Finish. Each coroutine in that chain is stored in _curCor so ForceFinish can cancel the one
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7259.z_0x7259_seg;
using ILRuntime.Redstone;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259
{
    public class Interaction_0x7259_Block : InteractionBaseBlock
    {
        #region Variate

        public const string NAME = "Interaction_0x7259_Block";
        public LittleBoyControl boy;
        /// <summary>
        /// Only one of the two pull-out controls is created, chosen by _isTv; the other stays null.
        /// </summary>
        public PullOutTeethControl pullTeethCtrl;
        public PullOutTeethControlTv pullTeethCtrlTv;
        public PutTeethControl putTeethCtrl;

        private GameObject _characterEffect;
        /// <summary>
        /// 计数 
        /// </summary>
        private int _putCount;
        /// <summary>
        /// Three tooth widgets shared by both pull-out controls and the put-in control; their count
        /// is the number of put-ins that ends the game.
        /// </summary>
        private ToothItem[] _toothItems;
        private FluoroscopyControlWidget _fluoroscopy;
        /// <summary>
        /// 启动的协程记录
        /// </summary>
        private ILRSCoroutine.CoroutineID _curCor;
        /// <summary>
        /// Read once in InitWidget and reused by StartPullTeeth, so the control that is started is
        /// the same one that was built.
        /// </summary>
        private bool _isTv;
        #endregion

        #region Life Cycle

        public Interaction_0x7259_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x7259_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        #endregion

        #region RegisteredNotificationEvent
        /// <summary>
        /// Adds this step's two notices to the base list and returns that same list.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add(Interaction_0x7259Cmds.PUT_ON_TOOTH);
            _listenNotices.Add(InteractionStepCmds.COMMON_OPTION_HINTED);
            return _listenNotices;
        }
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case Interaction_0x7259Cmds.PUT_ON_TOOTH:
                    PutOnTooth();
                    break;
                case InteractionStepCmds.COMMON_OPTION_HINTED:
                    Audio.Voice.Play("z_0x7259.seg/audio/voice/vxzya003.ogg", false);
                    break;
            }
            
        }

        #endregion
        /// <summary>
        /// 安装牙齿
        /// </summary>
        private void PutOnTooth()
        {
            // Plays a distinct sound for the first, second and third tooth; any later count plays
            // none.
            switch (_putCount)
            {
                case 0:
                    Audio.Sound.Play("z_0x7259.seg/audio/sound/sfxcgxzya01503.ogg", false);
                    break;
                case 1:
                    Audio.Sound.Play("z_0x7259.seg/audio/sound/sfxcgxzya01504.ogg", false);
                    break;
                case 2:
                    Audio.Sound.Play("z_0x7259.seg/audio/sound/sfxcgxzya01505.ogg", false);
                    break;
            }

            // For a reused interaction the character's pronunciation is requested by notification;
            // otherwise a fixed voice line plays.
            if (AppCore.Facade.GetProxy<InteractionStepProxy>(InteractionStepProxy.NAME).CheckIsReuseInteraction(_character))
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            }
            else
            {
                Audio.Voice.Play("z_0x7259.seg/audio/voice/vxzya004.ogg", false);
            }

            _putCount++;
            // After the third tooth (count 3 against three items) the option bar is hidden and the
            // closing sequence starts. Before that, the option hint is restarted for the next
            // tooth.
            if (_putCount >= _toothItems.Length)
            {
                SendNotification(InteractionStepCmds.HIDE_COMMON_OPTION_BAR);
                _curCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToFinish());
                return;
            }
            AppCore.Facade.SendNotification(InteractionStepCmds.START_HINT_COMMON_OPTION);
            
        }

        private IEnumerator WaitToFinish()
        {
            // Spaces out 1.9s of steps: the highlight after 0.4s, the boy animation and hidden
            // fluoroscopy 1s later, and the end talk after a further 0.5s.
            yield return Coro.Wait(0.4f);
            putTeethCtrl.ShowHighLight();
            yield return Coro.Wait(1f);
            boy.StartAnim();
            _fluoroscopy.Hide();
            yield return Coro.Wait(0.5f);
            OnFinishPutTeeth();
        }

        #region 初始化

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x7259.seg/prefab/interaction_0x7259.prefab";
            _bookPageTexturePath = "z_0x7259.seg/texture/bookpage.png";
        }
        protected override void InitWidget()
        {
            base.InitWidget();
            _isTv = ChineseCharacterUtility.IsTV();
            this._interactionWidget = AddWidget<Interaction_0x7259_Widget>(_interactionTrans);
            // The field is typed as the base widget, so a local cast gives access to this step's
            // child objects.
            Interaction_0x7259_Widget _interactionWidget = this._interactionWidget as Interaction_0x7259_Widget;
            _characterEffect = _interactionWidget.CharacterEffect;
            // Loads asynchronously; InitWidget carries on without waiting for the effect.
            LoadCharacterEffect(_character);

            //牙齿
            _toothItems = new ToothItem[3];
            for (int i = 0; i < 3; i++)
            {
                // Tooth items are children 4, 5 and 6 of the Ya object.
                _toothItems[i] = AddWidget<ToothItem>(_interactionWidget.Ya.transform.GetChild(i + 4));
                _toothItems[i].FindOutside(_interactionWidget.transform);
            }

            //透视图
            _fluoroscopy = AddWidget<FluoroscopyControlWidget>(_interactionWidget.PushTooth.transform.GetChild(0));

            //拔牙小游戏
            if (_isTv)
            {
                pullTeethCtrlTv = AddWidget<PullOutTeethControlTv>(_interactionWidget.PushTooth.transform);
                pullTeethCtrlTv.character = _character;
                pullTeethCtrlTv.FindOutside(_interactionWidget.transform);
                // The pull-out control gets the fluoroscopy, the shared tooth items and the parent
                // transforms. The TV and non-TV branches make the same calls.
                pullTeethCtrlTv.Initial(_fluoroscopy, _toothItems, _interactionWidget.Ya.transform, _interactionWidget.transform,_character);
            }
            else
            {
                pullTeethCtrl = AddWidget<PullOutTeethControl>(_interactionWidget.PushTooth.transform);
                pullTeethCtrl.character = _character;
                pullTeethCtrl.FindOutside(_interactionWidget.transform);
                pullTeethCtrl.Initial(_fluoroscopy, _toothItems, _interactionWidget.Ya.transform, _interactionWidget.transform, _character);
            }
            
            //安牙小游戏
            putTeethCtrl = AddWidget<PutTeethControl>(_interactionWidget.PutTooth.transform);
            // The put-in control uses the same tooth items and the Ya object's child 1.
            putTeethCtrl.Initial(_toothItems, _interactionWidget.Ya.transform.GetChild(1));

            //小男孩
            boy = AddWidget<LittleBoyControl>(_interactionWidget.Human.transform);
        }



        /// <summary>
        /// 加载角色特效
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            _characterEffect.SetActive(true);
            // If the block is destroyed while the prefab loads, nothing is instantiated.
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (Destroyed)
            {
                return;
            }
            GameObject effectObj = GameObject.Instantiate(res.Result, _characterEffect.transform);
            ChineseCharacterUtility.ChangeLayer(effectObj.transform, 13); //写字特效图层单独设置 为了在Boy之前，且不造成额外渲染
            CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(effectObj.transform);
            characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            characterEffectWidget.SetFaceColor(ColorType.棕色);
            characterEffectWidget.SetOutLineColor(Color.white);
            _characterEffect.SetActive(false);
        }

        
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends this step's page item configuration dictionary and the widget's page items in
            // one notification.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new PageItemInfo_0x7259().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Points the audio setup at this step's generated audio class before the base step
            // runs.
            _audioType = typeof(audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after base.InitInteraction, so this step's value is the one left in place.
            _isNeedInteractionCharacter = false;
        }
        #endregion

        #region 游戏逻辑
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            // The intro coroutine is tied to RefSObject and kept in _curCor for ForceFinish.
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }
        private IEnumerator StartTalk()
        {
            boy.SetTeeth(true);
            boy.PlayToothIdle();

            yield return Coro.Wait(0.6f);
            boy.Show();
            yield return Coro.Wait(0.6f);
            boy.PlayToothTalk();
            // Waits the length of the intro voice clip before the boy goes idle and the pull-out
            // game begins.
            yield return Coro.Wait(Audio.Voice.Play("z_0x7259.seg/audio/voice/vxzya001.ogg", false).Length);
            boy.PlayToothIdle();
            StartPullTeeth();
            // Put-in options are prepared right after the pull-out game starts, well before it
            // ends.
            putTeethCtrl.InitOptions();

        }
        private void StartPullTeeth()
        {
            SceneCameraProxy _sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME);
            if (_isTv)
            {               
                // Each control gets the main scene camera, the boy, the character and
                // OnFinishPullTeeth as its completion callback.
                pullTeethCtrlTv.Init(_sceneCameraProxy.mainCameraWidget.Self_Camera, boy, _character, OnFinishPullTeeth);
                pullTeethCtrlTv.StartInteraction();
            }
            else
            {
                pullTeethCtrl.Init(_sceneCameraProxy.mainCameraWidget.Self_Camera, boy, _character, OnFinishPullTeeth);
                pullTeethCtrl.StartInteraction();
            }
                       
        }
        private void OnFinishPullTeeth()
        {
            // Before the put-in game starts, each tooth gets its material reset, a larger collider
            // and collisions enabled.
            for (int i = 0; i < _toothItems.Length; i++)
            {
                _toothItems[i].ReinitMaterial();
                _toothItems[i].SetBigColl();
                _toothItems[i].SetCollState(true);
            }
            putTeethCtrl.StartInteraction();
        }

        private void OnFinishPutTeeth()
        {
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }
        private IEnumerator EndTalk()
        {
            // The camera move is given 0.7s, and the coroutine waits the same 0.7s.
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_ORI_POINT, 0.7f);
            yield return Coro.Wait(0.7f);
            // Waits for the duration returned by PlayHappy, then for the length of the
            // healthy-talk voice.
            yield return Coro.Wait(boy.PlayHappy());
            boy.PlayHealthyTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x7259.seg/audio/voice/vxzya002.ogg", false).Length);
            SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            boy.PlayHealthyIdle();
            yield return Coro.Wait(0.35f);
            boy.Hide();
            yield return Coro.Wait(0.8f);
            Finish();
        }

        public override void Finish()
        {
            // Closes the shared option bar if it is still open, so it does not stay up after the
            // step.
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }
            base.Finish();
        }

        public override void ForceFinish()
        {
            // Each StartCor overwrites _curCor, so only the most recent coroutine is tracked.
            // Cancelling it keeps the running sequence from going on to later steps after a forced
            // finish.
            if (_curCor != null)
                ChineseCharacterUtility.RemoveCor(_curCor);
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
        #endregion
    }
}
