/*
 * Runs one character-learning interaction: it sets the prefab and book-page paths, builds a widget
 * with two child controllers, and forwards screen down, drag and end-drag notices to the
 * BBQControl. When the interaction starts, a voice line plays and the BBQControl begins. Its
 * completion callback starts the EatBBQControl, whose own callback runs a coroutine that returns
 * the camera, hides the eat controller, shows the finish effect and then calls Finish. Each stage
 * is started only from the previous stage's callback.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using static Hotfix.AppCore;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e00;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e00;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e00
{
    public class Interaction_0x4e00_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x4e00_Block";
        
        /// <summary>
        /// 当前交互控制器
        /// </summary>
        public BBQControl interactionControl;
        /// <summary>
        /// 烤出来的拟态物 吃掉拟态物控制器
        /// </summary>
        public EatBBQControl eatInteractionControl;
        
        public Interaction_0x4e00_Block(string mediatorName) : base(mediatorName)
        {
        }
        
        public Interaction_0x4e00_Block(string mediatorName, BaseView view) : base(mediatorName,view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e00.seg/prefab/interaction_0x4e00.prefab";
            _bookPageTexturePath = $"z_0x4e00.seg/texture/bookpage.png";
        }

        public override List<string> ListenNotices()
        {
            // The base call comes first, then the three screen-event names are appended to
            // _listenNotices, and that same list is returned.
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_drag_screen_event_2d_triggered");
            _listenNotices.Add("screendowncmds_down_screen_event_2d_triggered");
            _listenNotices.Add("screendowncmds_enddrag_screen_event_2d_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                // Down and drag cast args[0] to Vector2, while end-drag reads no argument. All
                // three cases dereference interactionControl, which is only assigned in
                // InitWidget.
                case "screendowncmds_down_screen_event_2d_triggered":
                    interactionControl.OnDown((Vector2)args[0]);
                    break;
                case "screendowncmds_drag_screen_event_2d_triggered":
                    interactionControl.OnDrag((Vector2)args[0]);
                    break;
                case "screendowncmds_enddrag_screen_event_2d_triggered":
                    interactionControl.OnUp();
                    break;
            }
        }

        #region 初始化以及功能按钮
        
        /// <summary>
        /// 初始化小部件
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            
            _interactionWidget = AddWidget<Interaction_0x4e00_Widget>(_interactionTrans);
            var interactionWidget = _interactionWidget as Interaction_0x4e00_Widget;
            
            // Each controller is attached to its own child transform of the widget, then given the
            // widget root through FindOutside. The eat controller is created before the BBQ
            // controller.
            eatInteractionControl = AddWidget<EatBBQControl>(interactionWidget.EatBBQ.transform);
            eatInteractionControl.FindOutside(interactionWidget.transform);
            
            interactionControl = AddWidget<BBQControl>(interactionWidget.BBQ.transform);
            interactionControl.FindOutside(interactionWidget.transform);
        }

        /// <summary>
        /// 初始化音频
        /// </summary>
        protected override void GetAudioReady()
        {
            // The audio type is set before the base call, so it is already in place when the base
            // method runs.
            _audioType = typeof(z_0x4e00_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the page-item table from PageItemInfo_0x4e00 together with the widget's
            // PageItems in a single notification.
            SendNotification("interactionstepcmds_page_items_configuration_complete",new PageItemInfo_0x4e00().pageItemInfoDic,_interactionWidget.PageItems);
        }
        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so it overrides any value the base initialisation assigned.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            Audio.Voice.Play("z_0x4e00.seg/audio/voice/vxzyi001.ogg", false);
            StartChangeToDoctor();
        }

        private void StartChangeToDoctor()
        {
            // OnFinishBBQ is handed over as the completion callback, which starts the next stage.
            interactionControl.Init(OnFinishBBQ,_character);
            interactionControl.StartInteraction();
        }
        
        private void OnFinishBBQ()
        {
            // The eat controller receives the BBQ controller itself, plus OnFinishEat as its
            // completion callback.
            eatInteractionControl.Init(interactionControl,OnFinishEat);
            eatInteractionControl.StartEat();
        }

        private void OnFinishEat()
        {
            // EndTalk waits, so it runs as a coroutine through StartCor on RefSObject instead of
            // being called directly.
            ChineseCharacterUtility.StartCor(RefSObject,EndTalk());
        }

        /// <summary>
        /// 触发封印式
        /// </summary>
        private IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            eatInteractionControl.Hide();
            SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1);
            // Finish is reached only after the Coro.Wait(1) yield, so the finish effect is shown
            // before the step ends.
            Finish();
        }

        /// <summary>
        /// 绘本页强制结束，交互知道立刻
        /// </summary>
        public override void ForceFinish()
        {
            // The eat controller is force-hidden before the base finish runs.
            eatInteractionControl.ForceHide();
            base.ForceFinish();
        }
    }
}
