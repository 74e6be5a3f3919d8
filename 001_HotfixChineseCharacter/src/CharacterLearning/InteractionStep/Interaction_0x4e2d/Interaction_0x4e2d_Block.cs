/*
 * Runs one character-learning interaction step as an InteractionBaseBlock: it sets the prefab and
 * book-page texture paths, creates the Interaction_0x4e2d_Widget and hands it the character, the
 * scene camera and the CompleteGame callback. Common option bar notices are passed on to the
 * widget as guide-tip, press and release calls. StartInteraction enables the prop camera, moves
 * the camera to the widget's CameraPos, plays the opening voice and starts the game. When the
 * widget calls CompleteGame, EndTalk plays the happy and disappear sequence and then calls Finish.
 * CommonFinish stops a sound, cancels the guide tip and closes both windows.
 */
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e2d.z_0x4e2d_seg;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e2d
{
    // 文字互动模块
    public class Interaction_0x4e2d_Block : InteractionBaseBlock
    {
        /// <summary>
        /// Hides the base NAME with this block's own value.
        /// </summary>
        public new const string NAME = "Interaction_0x4e2d_Block";

        // 交互步骤Widget
        private Interaction_0x4e2d_Widget _interaction_0x4e2d_Widget;
        
        /// <summary>
        /// Fetched in InitWidget; only its SceneCamera is used, as an argument to the widget's
        /// Init.
        /// </summary>
        private SceneCameraProxy _sceneCameraProxy;
        public Interaction_0x4e2d_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x4e2d_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// The value returned by the base call is ignored; the five names are appended to the
        /// inherited _listenNotices list, and that list is returned.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("interactionstepcmds_show_common_bar_action");
            _listenNotices.Add("interactionstepcmds_down_common_option_item");
            _listenNotices.Add("interactionstepcmds_up_common_option_item");
            _listenNotices.Add("interactionstepcmds_common_option_back_action");
            _listenNotices.Add("interactionstepcmds_finish_init_common_bar");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // The base handles its own notices first, so these cases only add widget behaviour on
            // top of it.
            base.HandleNotices(name, args);
            switch (name)
            {
                case "interactionstepcmds_show_common_bar_action":
                    {
                        // The guide tip gets 0 when the bar is shown and 5 after the back action.
                        _interaction_0x4e2d_Widget.InvokeGuideTip(0f);
                        break;
                    }
                case "interactionstepcmds_down_common_option_item":
                    {
                        // The option index comes from args[1]; args[0] is not read here.
                        _interaction_0x4e2d_Widget.DownEvent((int)args[1]);
                        break;
                    }
                case "interactionstepcmds_up_common_option_item":
                    {
                        // The "as" cast gives null when args[0] is not a DragEvent2D, and reading
                        // PointerEventData on the next line would then throw.
                        DragEvent2D dragEvent2D = args[0] as DragEvent2D;
                        _interaction_0x4e2d_Widget.UpEvent((int)args[1], dragEvent2D.PointerEventData.position);
                        break;
                    }
                case "interactionstepcmds_common_option_back_action":
                    {
                        _interaction_0x4e2d_Widget.InvokeGuideTip(5);
                        break;
                    }
                case "interactionstepcmds_finish_init_common_bar":
                    {
                        // Once the common bar reports it has finished initialising, this asks for
                        // the option bar to be shown.
                        AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
                        break;
                    }
            }
        }

        #region 初始化相关
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e2d.seg/prefab/interaction_0x4e2d.prefab";
            _bookPageTexturePath = "z_0x4e2d.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // Both assignments to _interactionWidget leave it pointing at the widget created
            // below, which InitPageItem later reads.
            _interactionWidget = this.AddWidget<Interaction_0x4e2d_Widget>(_interactionTrans);
            
            // Must be fetched before Init below, which takes its SceneCamera.
            _sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");

            _interaction_0x4e2d_Widget = this.AddWidget<Interaction_0x4e2d_Widget>(_interactionTrans);
            _interactionWidget = _interaction_0x4e2d_Widget;
            // CompleteGame is handed over as the callback that starts the EndTalk coroutine.
            _interaction_0x4e2d_Widget.Init(_character, _sceneCameraProxy.SceneCamera, CompleteGame);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Reads _interactionWidget.PageItems, so InitWidget must already have run.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x4e2d().pageItemInfoDic,
                _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before the base call so that base.GetAudioReady sees this type.
            _audioType = typeof(audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after base.InitInteraction, so whatever the base set is overwritten with
            // false.
            _isNeedInteractionCharacter = false;
        }
        #endregion

        #region 开始互动相关
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // StartCor runs StartTalk as a coroutine tied to RefSObject.
            ChineseCharacterUtility.StartCor(RefSObject,StartTalk());
        }
        // 开始对话
        IEnumerator StartTalk()
        {
            _interaction_0x4e2d_Widget.GameInit();
            // The camera move takes 0.8 s, the same length as the wait below, so the voice starts
            // once the camera has arrived.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",_interaction_0x4e2d_Widget.CameraPos.transform,0.8f);
            
            yield return Coro.Wait(0.8f);
            Audio.Voice.Play("z_0x4e2d.seg/audio/voice/vxzzhong001.ogg", false);
            _interaction_0x4e2d_Widget.GameStart();
        }
        
        public void CompleteGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }
        
        //游戏完成
        IEnumerator EndTalk()
        {
            // A fixed 5.3 s pause comes before the happy reaction.
            yield return Coro.Wait(5.3f);
            _interaction_0x4e2d_Widget.ShowHappy();
            // Waits for the Length of the clip that Play returns, so ShowDisappear runs only after
            // the voice ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e2d.seg/audio/voice/vxzzhong003.ogg", false).Length);
            _interaction_0x4e2d_Widget.ShowDisappear();
            // 完成步骤
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
           
            // A 0.8 s pause after the finish effect notice, then Finish.
            yield return Coro.Wait(0.8f);
            Finish();
        }


        // 正常结束
        public override void Finish()
        {
            base.Finish();
        }

        // 强制结束
        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // GetInfo can return null here, so the ?. skips Stop when there is no such sound.
            Audio.Sound.GetInfo("z_0x4e2d.seg/audio/sound/sfxcgxzzhong08203.ogg")?.Stop(false, true);
            _interaction_0x4e2d_Widget.CancelGuideTip();
            AppCore.UI.Close(UIs.Wnd0x4e2d);
            AppCore.UI.Close(UIs.WndCommonOptionBar);
        }
        #endregion
    }
}
