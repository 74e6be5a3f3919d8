/*
 * Hosts the 0x672f interaction step: it sets the asset paths, builds the widgets and wires
 * ChangeToShuControl to its sprite, arm, item pool and hat effects. Starting runs an intro talk,
 * then Init and StartInteraction on the control, then remote listening; taps reach the control as
 * the down-screen notification or as the remote's OK button. The control's finish callback runs a
 * closing talk and a camera return before Finish, which closes the screen-down UI and drops the
 * remote listener.
 */
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using ILRuntime.Redstone;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672f
{
    public class Interaction_0x672f_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x672f_Block";
        
        public ChangeToShuControl interactionControl;
        public MuChangeToShuSprite muSprite;

        /// <summary>
        /// Read once in SetInteractionInfo; it gates both adding and removing the remote listener,
        /// so the two stay paired.
        /// </summary>
        private bool _isTv;
        
        public Interaction_0x672f_Block(string mediatorName) : base(mediatorName)
        {
        
        }

        public Interaction_0x672f_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        
        }

        /// <summary>
        /// Adds the down-screen trigger to the list the base fills and returns that same list.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            // Each trigger counts as one tap; OnTouch ignores it while input is locked.
            if (name == "screendowncmds_down_screen_event_triggered")
            {
                interactionControl.OnTouch();
            }
        }

        protected override void SetInteractionInfo()
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _interactionPrefabPath = "z_0x672f.seg/prefab/interaction_0x672f.prefab";
            _bookPageTexturePath = "z_0x672f.seg/texture/bookpage.png";
        }

        /// <summary>
        /// Waits for the voice's Length before idling, then starts the game 0.3s later.
        /// </summary>
        private IEnumerator StartTalk()
        {
            muSprite.Show();
            yield return Coro.Wait(0.35f);

            muSprite.PlayTalk();
            var re = Audio.Voice.Play("z_0x672f.seg/audio/voice/vxzshu001.ogg");
            yield return Coro.Wait(re.Length);
            muSprite.PlayIdle();
            yield return Coro.Wait(0.3f);
            StartChangeToDoctor();
        }

        /// <summary>
        /// Order matters: FindOutside searches under _interactionWidget, and LoadCharacterEffect uses the
        /// CharacterEffect found when the control widget is created.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x672f_Widget>(_interactionTrans);
            var widget = _interactionWidget as Interaction_0x672f_Widget;
            interactionControl = AddWidget<ChangeToShuControl>(widget.Magic.transform);
            interactionControl.hatOutEffects = new EffectHolder[4];
            // Effects come from every EffectHolder under PageItems in hierarchy order; the
            // control's hat sequence reads indexes 0 to 3.
            interactionControl.hatOutEffects = widget.PageItems.GetComponentsInChildren<EffectHolder>();
            muSprite = AddWidget<MuChangeToShuSprite>(widget.Wood.transform);
            interactionControl.muSprite = muSprite;
            interactionControl.FindOutside(_interactionWidget.transform);
            
            interactionControl.rockerArm = AddWidget<RockerArmControl>(widget.Gua_zhi.transform);
            // The pool is initialised with widget.Dian_wu_jian before the control requests any
            // item.
            interactionControl.dotItemPool = AddWidget<ItemPoolWidget>(widget.Dian_wu_jian_chi.transform);
            interactionControl.dotItemPool.InitPool(widget.Dian_wu_jian);
            interactionControl.LoadCharacterEffect(_character);
        }
        
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends this step's page item settings together with the PageItems object.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x672f().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x672f.z_0x672f_seg.audio);
            base.GetAudioReady();
        }


        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after base.InitInteraction, so this value is the one left in place.
            _isNeedInteractionCharacter = false;
        }

        /// <summary>
        /// Enables the prop camera and starts the intro; the game begins only after StartTalk ends.
        /// </summary>
        protected override void StartInteraction()
        {
            base.StartInteraction();     
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject,StartTalk());
        }

        private void StartChangeToDoctor()
        {
            // OnFinish is the callback the control invokes after its last counted hit.
            interactionControl.Init(OnFinish);
            interactionControl.StartInteraction();
            AddRemoteControlButtonListen();
        }
        
        void OnFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject,EndTalk());
        }

        /// <summary>
        /// Closing sequence: talk voice, finish effect, hiding the sprite, returning the camera,
        /// then Finish after 0.8s.
        /// </summary>
        IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.5f);
            muSprite.PlayTalk();
            var re = Audio.Voice.Play("z_0x672f.seg/audio/voice/vxzshu003.ogg");
            yield return Coro.Wait(re.Length);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            muSprite.PlayIdle();
            yield return Coro.Wait(0.3f);
            muSprite.Hide();
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            yield return Coro.Wait(0.8f);
            Finish();
        }

        /// <summary>
        /// Finish and ForceFinish both close the screen-down UI and remove the remote listener
        /// before calling the base.
        /// </summary>
        public override void Finish()
        {
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            RemoveRemoteControlButtonListen();
            base.Finish();
        }

        public override void ForceFinish()
        {
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            RemoveRemoteControlButtonListen();
            base.ForceFinish();
        }

        /// <summary>
        /// Removes the listener again on teardown; when _isTv is false, all three removal calls do
        /// nothing.
        /// </summary>
        protected override void OnRemoved()
        {
            base.OnRemoved();
            RemoveRemoteControlButtonListen();
        }

        private void AddRemoteControlButtonListen()
        {
            if (_isTv)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
        }
        
        private void RemoveRemoteControlButtonListen()
        {
            if (_isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }

        /// <summary>
        /// Acts only while the default remote manifest is current and only for OK, which counts as
        /// one tap.
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            var button = (RemoteControlButton)buttonObject;
            if (RemoteControlButton.Ok == button)
            {
                interactionControl.OnTouch();
            } 
        }
    }
}
