/*
 * Runs one character-learning interaction step: it builds the scene widgets, plays an intro voice,
 * hands control to ThrowAndCatchHatControl, and plays a closing sequence once that control calls
 * back OnFinish. StartTalk and EndTalk run in turn as coroutines on RefSObject, and each is stored
 * in _curCor so that Finish and ForceFinish can stop the one in progress. A press comes either
 * from the screen-down notice or, on TV, from the Back or Up remote buttons, and both paths call
 * interactionControl.OnDown. Both finish paths close the screen-down check UI and drop the remote
 * listener before the base finish runs.
 */
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672b
{
    public class Interaction_0x672b_Block : InteractionBaseBlock
    {
        // usage 汉字新字教学
        
        public const string NAME = "Interaction_0x672b_Block";
        
        public ThrowAndCatchHatControl interactionControl;
        public MuChangeToMoSprite muSprite;

        /// <summary>
        /// Four hats, with slot i taken from child i of the Hats object; the same array is shared
        /// with muSprite and interactionControl.
        /// </summary>
        private HatForMuSprite[] _hats;
        
        private FlowCloudWidget[] _flowCloudWidgets;

        /// <summary>
        /// Holds the current coroutine: StartTalk first, then EndTalk once OnFinish replaces it.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _curCor;

        /// <summary>
        /// Read once in InitWidget; the remote listener is added and removed only when it is true,
        /// so both calls stay paired.
        /// </summary>
        private bool _isTv;

        public Interaction_0x672b_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x672b_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "screendowncmds_down_screen_event_triggered")
            {
                interactionControl.OnDown();
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x672b.seg/prefab/interaction_0x672b.prefab";
            _bookPageTexturePath = "z_0x672b.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            _isTv = ChineseCharacterUtility.IsTV();
            
            _interactionWidget = AddWidget<Interaction_0x672b_Widget>(_interactionTrans);
            var w = _interactionWidget as Interaction_0x672b_Widget;

            interactionControl = AddWidget<ThrowAndCatchHatControl>(w.CatchHat.transform);

            _hats = new HatForMuSprite[4];
            for (int i = 0; i < 4; i++)
            {
                _hats[i] = AddWidget<HatForMuSprite>(w.Hats.transform.GetChild(i));
                _hats[i].InitType(i);
            }

            muSprite = AddWidget<MuChangeToMoSprite>(w.MuElf.transform);
            // FindOutside must run before IiniHatsForMu, because the character effect load started
            // there uses the object that FindOutside looks up.
            muSprite.FindOutside(w.transform);
            muSprite.IiniHatsForMu(_hats, _character);

            // The hats array is fully filled and handed to muSprite before the control receives
            // it.
            interactionControl.InitHats(_hats, muSprite);

            _flowCloudWidgets = new FlowCloudWidget[4];
            for (int i = 0; i < 4; i++)
            {
                // The clouds come from PageItems children 7 to 10, one per widget.
                _flowCloudWidgets[i] = AddWidget<FlowCloudWidget>(w.PageItems.transform.GetChild(7 + i));
            }

            InitFlowParams(0, 0.1f, 1.3f);
            InitFlowParams(1, -0.07f, 0.8f);
            InitFlowParams(2, -0.1f, 1f);
            InitFlowParams(3, 0.05f, 0.9f);

            // Opened here and closed again in Finish or ForceFinish if it is still showing.
            AppCore.UI.ShowAsync(UIs.FrmScreenDownCheck);
            
            AddRemoteControlButtonListen();
        }

        private void InitFlowParams(int index, float distance, float duration)
        {
            // Both values are set before StartFlow, so the flow starts with them.
            _flowCloudWidgets[index].flowDistance = distance;
            _flowCloudWidgets[index].halfDuration = duration;
            _flowCloudWidgets[index].StartFlow();
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x672b().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x672b.z_0x672b_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction() {
            base.InitInteraction();
            // 不加人物叠字
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            
            _curCor = ChineseCharacterUtility.StartCor(RefSObject,StartTalk());
        }

        /// <summary>
        /// Intro sequence: the sprites appear, and the 0.35 s wait covers muSprite's 0.3 s
        /// scale-in. The character then talks for the length of the first voice clip, goes idle,
        /// and after a further 0.3 s the catching game starts.
        /// </summary>
        private IEnumerator StartTalk()
        {
            interactionControl.ShowSprites();
            muSprite.Show();
            
            yield return Coro.Wait(0.35f);
            
            muSprite.PlayTalk();

            // Waiting on the clip's Length ties the talk animation to the voice, whatever the
            // clip's duration.
            yield return Coro.Wait(Audio.Voice.Play("z_0x672b.seg/audio/voice/xvzmo001.ogg", false).Length);
            muSprite.PlayIdle();
            
            yield return Coro.Wait(0.3f);
            StartChangeToDoctor();
        }

        private void StartChangeToDoctor()
        {
            // Init must come before StartInteraction so that OnFinish is registered before the
            // game can end.
            interactionControl.Init(OnFinish);
            interactionControl.StartInteraction();
        }
        
        private void OnFinish()
        {
            _curCor = ChineseCharacterUtility.StartCor(RefSObject,EndTalk());
        }

        private IEnumerator EndTalk()
        {
            // isGetHat stays true until muSprite's catch feedback coroutine ends, about 1.4 s
            // after the jump lands, so the closing lines wait for the last catch to play out.
            while (muSprite.isGetHat)
            {
                yield return null;
            }
            AppCore.Facade.SendNotification("interactionstepcmds_hide_normal_progress_without_icon");
            
            yield return Coro.Wait(0.5f);
            muSprite.ShowMarkHat();
            
            muSprite.PlayHatIdle();
            yield return Coro.Wait(0.7f);
            
            muSprite.PlayHatTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x672b.seg/audio/voice/xvzmo002.ogg", false).Length);
            
            SendNotification("characterlearningcmds_show_finish_effect");
            
            muSprite.PlayHatIdle();

            yield return Coro.Wait(0.3f);
            muSprite.Hide();
            interactionControl.HideAll();
            
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");

            yield return Coro.Wait(0.8f);
            
            // Finish runs as the last step of this coroutine while _curCor still refers to it.
            Finish();
        }

        public override void Finish()
        {
            // Stops whichever of StartTalk or EndTalk was stored last.
            if(_curCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }
            
            if(AppCore.UI.IsShowing(UIs.FrmScreenDownCheck))
            {
                AppCore.UI.Close(UIs.FrmScreenDownCheck);
            }
            
            RemoveRemoteControlButtonListen();
            
            base.Finish();
        }

        public override void ForceFinish()
        {
            // Same cleanup as Finish, ending in the base forced finish instead.
            if(_curCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }
            
            if(AppCore.UI.IsShowing(UIs.FrmScreenDownCheck))
            {
                AppCore.UI.Close(UIs.FrmScreenDownCheck);
            }
            
            RemoveRemoteControlButtonListen();
            
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // Adds closing the progress bar window to the base cleanup.
            AppCore.UI.Close(UIs.WndNormalBarWithoutIcon);
        }
        
        private void AddRemoteControlButtonListen()
        {
            if(!_isTv)
                return;
           RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
        }
        
        private void RemoveRemoteControlButtonListen()
        {
            if(!_isTv)
                return;
            
            RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Ignores presses unless the default remote manifest is active.
            if(RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;

            RemoteControlButton button = (RemoteControlButton)buttonObject;

            // Back and Up act like the screen-down press.
            if (button == RemoteControlButton.Back || button == RemoteControlButton.Up)
            {
                interactionControl.OnDown();
            }
        }
    }
}
