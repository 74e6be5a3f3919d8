/*
 * Configures and runs the interaction step for this character: it names the prefab and book page
 * texture, adds the interaction widget, hands the page item settings to the page and starts the
 * widget. StartInteraction gives the widget its own parts through PreInit, asks the scene camera
 * to move to the widget's play point and, 0.5 s later, calls Init with the main camera and Finish.
 * Finish and CommonFinish send the camera back to its original point and turn off the prop camera.
 */
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e8c;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e8c
{

    /// <summary>
    /// 汉字 二 的交互算法
    /// </summary>
    public class Interaction_0x4e8c_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x4e8c_Block";

        public Interaction_0x4e8c_Block (string mediatorName) :
            base (mediatorName) { }
        public Interaction_0x4e8c_Block (string mediatorName, BaseView view) :
            base (mediatorName, view) { }

        protected override void SetInteractionInfo ()
        {
            _interactionPrefabPath = "z_0x4e8c.seg/prefab/interaction_0x4e8c.prefab";
            _bookPageTexturePath = "z_0x4e8c.seg/texture/bookpage.png";
        }
        protected override void InitWidget ()
        {
            base.InitWidget ();
            // The widget is stored in _interactionWidget, which InitPageItem and StartInteraction read, so this
            // has to run before them.
            _interactionWidget = AddWidget<Interaction_0x4e8cWidget> (_interactionTrans);
        }
        protected override void InitPageItem ()
        {
            base.InitPageItem ();
            // One notification pairs the item settings built by PageItemInfo_0x4e8c with the
            // widget's PageItems.
            SendNotification ("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x4e8c ().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected override void GetAudioReady ()
        {
            // Assigned before base.GetAudioReady runs, so the base step already sees this audio
            // type.
            _audioType = typeof (z_0x4e8c_seg.audio);
            base.GetAudioReady ();
        }
        protected override void StartInteraction ()
        {
            base.StartInteraction ();
            Interaction_0x4e8cWidget widget = _interactionWidget as Interaction_0x4e8cWidget;
            // Every argument comes from the widget itself, so PreInit only needs the widget to be
            // set up.
            widget.PreInit (widget.HoleParent, widget.DragPart, widget.MRArr, widget.RowArr, widget.ToolArr,
                widget.MaskTranArr, widget.Plants, widget.Animals, widget.Seeds, widget.Flyout);
            SendNotification ("scenecameracmds_move_to_point", widget.PlayCameraPoint);
            var cam = AppCore.Facade.GetProxy<SceneCameraProxy> ("SceneCameraProxy").mainCameraWidget.Self_Camera;
            // Init runs 0.5 s after the camera move is requested, with Finish passed in as a
            // callback.
            ChineseCharacterUtility.Invoke (RefSObject, () => widget.Init (cam, Finish), 0.5f);
        }
        protected override void InitInteraction ()
        {
            base.InitInteraction ();
            // Set after the base call, so it replaces whatever the base step assigned.
            _isNeedInteractionCharacter = false;
        }
        public override void Finish ()
        {
            base.Finish ();
            // Sent after base.Finish to return the camera to its original point.
            SendNotification ("scenecameracmds_move_to_ori_point");
        }
        protected override void CommonFinish ()
        {
            base.CommonFinish ();
            AppCore.Facade.SendNotification ("scenecameracmds_disable_prop_camera");
        }
    }
}
