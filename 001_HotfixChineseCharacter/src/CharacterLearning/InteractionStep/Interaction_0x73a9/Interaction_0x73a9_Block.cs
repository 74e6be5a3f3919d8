/*
 * Configures the 0x73a9 interaction step on top of InteractionBaseBlock. It supplies the prefab,
 * book-page texture and audio type, and creates Interaction_0x73a9_Widget. It moves the scene
 * camera to the widget's camera point and, after a delay, starts the widget with Finish as its
 * completion callback. Finishing disables the prop camera that the boy enabled.
 */
using Babybus.Evo.RemoteControl;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x73a9
{
    public class Interaction_0x73a9_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x73a9_Block";

        private Interaction_0x73a9_Widget _widget;

        public Interaction_0x73a9_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x73a9_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x73a9.seg/prefab/interaction_0x73a9.prefab";
            _bookPageTexturePath = "z_0x73a9.seg/texture/bookpage.png";
        }

        /// <summary>
        /// 初始化交互widget
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();

            // The base field keeps the widget for shared logic, while _widget holds the typed
            // reference for the calls below.
            _interactionWidget = AddWidget<Interaction_0x73a9_Widget>(_interactionTrans);
            _widget = _interactionWidget as Interaction_0x73a9_Widget;

            SendNotification(SceneCameraCmds.MOVE_TO_POINT, _widget.PlayCameraTrans);

            // Deferred by 3 through the timer helper. SetCharacter must come before Init, because
            // Init passes the stored character to the boy.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                _widget.SetCharacter(_character);
                _widget.Init(Finish);
            }, 3);
        }

        /// <summary>
        /// 初始化翻页组件
        /// </summary>
        protected override void InitPageItem()
        {
            base.InitPageItem();

            // The keys in PageItemInfo_0x73a9 must line up with the indices of _interactionWidget.PageItems.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new PageItemInfo_0x73a9().pageItemInfoDic, _interactionWidget.PageItems);
        }


        protected override void GetAudioReady()
        {
            // Assigned before the base call, so the type is already set when base.GetAudioReady
            // runs.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x73a9.z_0x73a9_seg.audio);

            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();

            // Set after the base call, so this value replaces whatever the base assigned.
            _isNeedInteractionCharacter = false;
        }

        /// <summary>
        /// 开始教学交互
        /// </summary>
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

            SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
        }
    }
}
