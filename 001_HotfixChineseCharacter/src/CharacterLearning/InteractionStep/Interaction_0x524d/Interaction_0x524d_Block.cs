/*
 * Runs one interaction step. It loads the step's prefab and builds widgets from it, wires the
 * boy's ski control into LeadBoyToCollectMoon, and opens the progress window. InitWidget finishes
 * by sending the boy's animation transform as the focus point, which the progress mediator stores
 * as the point its panel tracks. StartInteraction enables the prop and upper UI cameras and starts
 * StartTalk: the boy appears, speaks a voice line, then the collect step begins. The completion
 * callback of that step runs EndTalk, which returns the masks, stops the boy and calls Finish.
 * CommonFinish undoes the cameras and window and returns any masks still away from MaskParent.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    using System.Collections;
    using ILRuntime.Redstone;

    public class Interaction_0x524d_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x524d_Block";

        private SceneCameraProxy _cameraProxy;

        private LeadBoyToCollectMoon _interactionControl;

        private BoySkiControl _boy;
        
        private ItemRotAndPosFix[] _fixMasks;

        protected Interaction_0x524d_Widget _interactionWidget;

        public Interaction_0x524d_Block(string mediatorName) : base(mediatorName)
        {

        }

        public Interaction_0x524d_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {

        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x524d.seg/prefab/interaction_0x524d.prefab";
            _bookPageTexturePath = "z_0x524d.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            // The interaction widget is created first because every later widget is attached to
            // one of its child objects.
            _interactionWidget = this.AddWidget<Interaction_0x524d_Widget>(_interactionTrans);

            _cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");

            //skiItem初始化
            _boy = this.AddWidget<BoySkiControl>(_interactionWidget.Boy.transform);
            _boy.FindOutside(_interactionWidget.transform);
            _boy.OnInit(_interactionWidget.transform);

            _interactionControl = this.AddWidget<LeadBoyToCollectMoon>(_interactionWidget.GameManage.transform);
            _interactionControl.boy = _boy;
            _interactionControl.OnInit(_interactionWidget.PageItems.transform, AddWidget<AudioHintManagerWidget>(_interactionTrans));
            _interactionControl.LoadCharacterEffect(_character);


            AppCore.UI.Show(UIs.Wnd0x524dProgress);
            // This is sent after the progress window is shown. The progress mediator listens for
            // this name and keeps the transform as its follow point.
            AppCore.Facade.SendNotification("z_0x524dcmds_init_focus_point", _boy.Anim.transform);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();

            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x524d().pageItemInfoDic, _interactionWidget.PageItems);
        }


        protected override void GetAudioReady()
        {
            // The audio type is set before calling the base method.
            this._audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x524d.z_0x524d_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // This is assigned after the base call, so it overrides whatever the base set.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();

            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
            // The map's MoveParent is activated here, when the interaction starts.
            _interactionControl.mapControl.MoveParent.gameObject.SetActive(true);
            // The coroutine runs on RefSObject, so its lifetime follows that object.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
            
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
            SendNotification("scenecameracmds_disable_prop_camera");
            SendNotification("scenecameracmds_disable_up_ui_camera");
            
            AppCore.UI.Close(UIs.Wnd0x524dProgress);
        
            
            // Only masks whose parent is not MaskParent are moved and eased back over 0.3 seconds.
            // Masks that EndTalk already returned are skipped, and masks left elsewhere, for
            // example when EndTalk did not run, are still returned.
            for (var i = 0; i < _interactionControl.FixMasks.Length; i++)
            {
                if (_interactionControl.FixMasks[i].ItemTrans.parent != _interactionControl.MaskParent.transform)
                {
                    _interactionControl.FixMasks[i].ItemTrans.SetParent(_interactionControl.MaskParent.transform);
                    _interactionControl.FixMasks[i].ChangeToOriNoEase(0.3f);
                }
            }
        }

        private IEnumerator StartTalk()
        {
            _boy.Show();
            yield return Coro.Wait(0.3f);
            _boy.PlayTalk();
            // The coroutine waits for the length of the clip that Play returns, so the idle pose
            // starts when the line ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x524d.seg/audio/voice/vxzqian001.ogg", false).Length);
            _boy.PlayIdle();
            yield return Coro.Wait(0.3f);
            StartLeadBoyToCollectMoon();
        }

        private void StartLeadBoyToCollectMoon()
        {
            // The collect step gets the camera point and the main scene camera. Its completion
            // callback is what leads to EndTalk and so to Finish.
            _interactionControl.Init(_interactionWidget.CameraPoint.transform, _cameraProxy.mainCameraWidget.Self_Camera, () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            });
            _interactionControl.StartInteraction();
        }

        private IEnumerator EndTalk()
        {
            // The camera move takes 0.3 seconds, like the mask easing below. The later 0.8 second
            // wait lets both settle before the boy stops.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interactionWidget.CameraPoint.transform, 0.3f);
            // Unlike in CommonFinish, every mask is reparented here, with no check of its current
            // parent.
            for (var i = 0; i < _interactionControl.FixMasks.Length; i++)
            {
                _interactionControl.FixMasks[i].ItemTrans.SetParent(_interactionControl.MaskParent.transform);
                _interactionControl.FixMasks[i].ChangeToOriNoEase(0.3f);
            }
            yield return Coro.Wait(0.8f);
            _boy.Stop();
            Finish();
        }
        
    }
}
