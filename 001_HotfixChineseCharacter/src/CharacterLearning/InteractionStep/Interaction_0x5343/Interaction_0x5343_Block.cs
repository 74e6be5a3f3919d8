/*
 * Runs one interaction step as a notice-driven block. Setup hooks set the prefab and texture
 * paths, build the step widget, publish the page-item layout and pick the audio type.
 * StartInteraction then plays an intro timeline and turns on screen-press input and the prop
 * camera. Hat-hit notices are routed to the hit target, and screen down/up notices go to the throw
 * control. The widget calls CompleteGame when play ends, which runs the outro and then Finish.
 * CommonFinish tears down the input, UI and camera on any exit path.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;
using z_0x5343_seg_audio = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5343.z_0x5343_seg.audio;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5343
{
    public class Interaction_0x5343_Block : InteractionBaseBlock
    {
        public const string NAME = nameof(Interaction_0x5343_Block);
        
        /// <summary>
        /// Also stored in the base _interactionWidget field, so base logic such as InitPageItem
        /// reads the same instance.
        /// </summary>
        private Interaction_0x5343_Widget _interaction_0X5343_Widget;
        
        /// <summary>
        /// Fetched in InitWidget; StartTalk enables its prop camera for play and EndTalk disables
        /// it.
        /// </summary>
        private SceneCameraProxy _cameraProxy;
        
        #region 构造函数

        public Interaction_0x5343_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5343_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        #endregion

        #region 消息
        
        /// <summary>
        /// 当前类监听的消息
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            // Base notices are registered first, and this step appends its three to the same list.
            base.ListenNotices();
            _listenNotices.Add(Interaction_0x5343Cmds.HAT_ITEM_TRIGGER_ENTER);
            // These raw notice names must match the ones the screen-down check sends; StartTalk
            // registers them only after the intro voice.
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            _listenNotices.Add("screendowncmds_up_screen_event_triggered");
            return _listenNotices;
        }

        /// <summary>
        /// 消息处理函数
        /// </summary>
        /// <param name="name">消息名</param>
        /// <param name="args">消息参数</param>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case Interaction_0x5343Cmds.HAT_ITEM_TRIGGER_ENTER: //帽子进入射击目标
                    // Expects args[0] to be the hat and args[1] the Transform it hit.
                    HatItemWidget hatItemWidget = args[0] as HatItemWidget;
                    Transform Target_TTrans = args[1] as Transform;
                    // Maps the hit transform to its target widget, puts the hat's type on it and
                    // updates the wear count.
                    ShootTargetWidget shootTargetWidget = _interaction_0X5343_Widget.GetShootItemWidget(Target_TTrans);
                    shootTargetWidget.WearHat(hatItemWidget.hatsType);
                    _interaction_0X5343_Widget.ChangeWearNum(shootTargetWidget);
                    // The hat is detached from this block at once, but its GameObject stays in the
                    // scene for 2.5 s before destruction.
                    RemoveWidget(hatItemWidget,false);
                    Object.Destroy(hatItemWidget.gameObject,2.5f);
                    break;
                case "screendowncmds_down_screen_event_triggered":
                    // The null-conditionals drop screen events that arrive before InitWidget
                    // builds the widget; args[0] is unboxed as a Vector2.
                    _interaction_0X5343_Widget?.operaterThrowControl_Widget?.OnDownScreen((Vector2) args[0]);
                    break;
                case "screendowncmds_up_screen_event_triggered":
                    _interaction_0X5343_Widget?.operaterThrowControl_Widget?.OnUpScreen((Vector2) args[0]);
                    break;
            }
        }
        #endregion

        #region 交互流  
        
        /// <summary>
        /// 设置交互信息
        /// </summary>
        protected override void SetInteractionInfo()
        {
            // The base class loads these paths; both point into the step's own segment.
            _interactionPrefabPath = "z_0x5343.seg/prefab/interaction_0x5343.prefab";
            _bookPageTexturePath = "z_0x5343.seg/texture/bookpage.png";
        }

        /// <summary>
        /// 初始化widget
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            _cameraProxy = Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // base.InitWidget runs first, then the step widget is wrapped around
            // _interactionTrans.
            _interaction_0X5343_Widget = AddWidget<Interaction_0x5343_Widget>(_interactionTrans);
            _interactionWidget = _interaction_0X5343_Widget;
            // CompleteGame is the widget's end-of-game callback and leads to EndTalk and Finish.
            _interaction_0X5343_Widget.Init(_character,CompleteGame);
        }

        /// <summary>
        /// 配置物理书PageItem
        /// </summary>
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the layout dictionary together with the widget's page items, so InitWidget
            // must have run.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new PageItemInfo_0x5343().pageItemInfoDic,
                _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before the base call so base.GetAudioReady sees this step's audio type.
            _audioType = typeof(z_0x5343_seg_audio);
            base.GetAudioReady();
        }
        
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after base.InitInteraction, so it stays true whatever the base assigned.
            _isNeedInteractionCharacter = true;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        /// <summary>
        /// Timeline: 0.6 s pause, InitGame, 0.4 s, then the intro voice length plus 0.6 s. Only
        /// after that are the character hidden, screen input registered, the prop camera enabled
        /// and the game started. Presses during the intro are never delivered.
        /// </summary>
        private IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);
            _interaction_0X5343_Widget.InitGame();
            yield return Coro.Wait(0.4f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x5343.seg/audio/voice/vxzqian001.ogg", false).Length + 0.6f);
            Facade.SendNotification(InteractionStepCmds.HIDE_INTERACTION_CHARACTER);

            UI.Show(UIs.FrmScreenDownCheck);
            Facade.SendNotification("screendowncmds_register_down_screen_event");
            Facade.SendNotification("screendowncmds_register_up_screen_event");
            _interaction_0X5343_Widget.StopSpeak();
            _cameraProxy.mainCameraWidget.EnablePropCamera();
            _interaction_0X5343_Widget.StartGame();
        }
        
        /// <summary>
        /// Runs the outro as a coroutine tied to RefSObject, so the widget's callback returns at
        /// once.
        /// </summary>
        private void CompleteGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        /// <summary>
        /// Input UI and prop camera are switched off before any waiting, so no throws land during
        /// the outro. The rest waits 0.5 s, the voice length plus 0.3 s, then 0.2 s and 0.8 s
        /// between steps before Finish.
        /// </summary>
        private IEnumerator EndTalk()
        {
            UI.Close(UIs.FrmScreenDownCheck);
            _cameraProxy.mainCameraWidget.DisablePropCamera();
            yield return Coro.Wait(0.5f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x5343.seg/audio/voice/vxzqian002.ogg", false).Length + 0.3f);
            _interaction_0X5343_Widget.StopAllTargetSpeak();
            yield return Coro.Wait(0.2f);
            _interaction_0X5343_Widget.HideEndFiveTarget();
            yield return Coro.Wait(0.8f);
            Finish();
        }

        protected override void CommonFinish()
        {
            // The TV button is unbound before base teardown runs.
            _interaction_0X5343_Widget?.operaterThrowControl_Widget?.UnbindTVButton();
            base.CommonFinish();
            // EndTalk may already have closed this UI, so it is closed only if still showing; UI
            // is null-checked first.
            if (UI!=null&&UI.IsShowing(UIs.FrmScreenDownCheck))
            {
                UI.Close(UIs.FrmScreenDownCheck);
            }
        
            // Sent as a notice as well, so exits that never reach EndTalk still turn the prop
            // camera off.
            SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            _interaction_0X5343_Widget?.operaterThrowControl_Widget?.CancleGuideTip();
        }

        #endregion
    }
}
