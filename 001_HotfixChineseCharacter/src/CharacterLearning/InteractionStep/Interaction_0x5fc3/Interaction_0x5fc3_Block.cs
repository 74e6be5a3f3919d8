/*
 * Runs one character-learning interaction step around the heart-splicing game. It sets the prefab
 * and page texture paths, builds the step widget, and 2.5 s later hands that widget the character
 * and this block's Finish. Notices from the shared option bar are passed on to the splicing
 * controller. A press on option id starts vessel id pulsing. A release hides the dragged item,
 * reveals heart part id and runs that vessel's hit handling. Page-item layout comes from
 * PageItemInfo_0x5fc3, and the common finish path turns the prop camera off.
 */
using App.Main;
using Babybus.Evo.Gestures;
using System.Collections.Generic;
using UnityEngine;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5fc3;
using ILRuntime.Redstone;
using UnityEngine.EventSystems;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5fc3
{
    public class Interaction_0x5fc3_Block : InteractionBaseBlock
    {
        public const string NAME = nameof(Interaction_0x5fc3_Block);

        /// <summary>
        /// Typed view of _interactionWidget, assigned in InitWidget. The notice handlers reach
        /// through it to splicingHeartCtrl and its vesselsCtrls, which the widget creates only
        /// later in its intro sequence.
        /// </summary>
        private Interaction_0x5fc3_Widget _widget;

        #region Life
        public Interaction_0x5fc3_Block(string mediatorName)
                : base(mediatorName)
        {
        }

        public Interaction_0x5fc3_Block(string mediatorName, BaseView view)
                : base(mediatorName, view)
        {
        }
        /// <summary>
        /// In both notices args[1] is the option id (0 to 3), and it indexes vessels and heart
        /// parts alike. On release, args[0] also carries the DragEvent2D of the dragged item. Base
        /// handling runs before either branch.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "interactionstepcmds_up_common_option_item")
            {
                DragEvent2D drage2D = (DragEvent2D)args[0];
                int id = (int)args[1];
                // The drop is shown (dragged item hidden, heart part shown) before OnHit runs.
                // OnHit reports the hit, and the fourth hit starts the end of the game.
                _widget.splicingHeartCtrl.optionCtrlImp.OnUp(drage2D, id);
                _widget.splicingHeartCtrl.vesselsCtrls[id].OnHit();
                return;
            }
            else if (name == "interactionstepcmds_down_common_option_item")

            {
                // A press only uses the id; args[0] is ignored here.
                int id = (int)args[1];
                _widget.splicingHeartCtrl.vesselsCtrls[id].OnSelect();
            }
            return;
        }
        public override List<string> ListenNotices()
        {
            // The base call fills _listenNotices first. The two names added after it must match
            // the strings tested in HandleNotices.
            base.ListenNotices();
            _listenNotices.Add("interactionstepcmds_up_common_option_item");
            _listenNotices.Add("interactionstepcmds_down_common_option_item");
            return _listenNotices;
        }
        #endregion

        #region 生命周期
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5fc3.seg/prefab/interaction_0x5fc3.prefab";
            _bookPageTexturePath = "z_0x5fc3.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x5fc3_Widget>(_interactionTrans);
            _widget = _interactionWidget as Interaction_0x5fc3_Widget;
            // SetCharacter must run before Init, because Init's coroutine later passes the stored
            // character to the splicing controller.
            ChineseCharacterUtility.Invoke(RefSObject, () =>

              {
                  _widget.SetCharacter(_character);
                  _widget.Init(Finish);
              }, 2.5f);
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // The layout dictionary, keyed 0 to 3, is sent together with the widget's PageItems
            // once the base has set up page items.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5fc3().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected override void GetAudioReady()
        {
            // The audio resource type is set before the base call, so it is in place when the base
            // prepares audio.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5fc3.z_0x5fc3_seg.audio);
            base.GetAudioReady();
        }
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so that this value wins over anything the base assigns.
            _isNeedInteractionCharacter = false;
        }
        protected override void StartInteraction()
        {
            base.StartInteraction();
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
            base.CommonFinish();
            // The splicing controller turns the prop camera on, so it is turned off here on the
            // shared finish path.
            SendNotification("scenecameracmds_disable_prop_camera");
        }
        #endregion
    }
}
