/*
 * Runs one character-learning interaction step on top of InteractionBaseBlock. It names the step's
 * prefab and book-page texture, and once the base block has built the interaction it attaches a
 * FindMoneyManager and a dog controller to the prefab and opens a progress bar sized to the
 * manager's targetCount. When the step starts, StartTalk plays an intro voice and hands control to
 * the manager's drag game. The manager's finishAction then runs EndTalk, which plays the closing
 * sequence and calls Finish, while CommonFinish undoes the camera and progress-bar setup.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767e
{
    public class Interaction_0x767e_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x767e_Block";
    
        private FindMoneyManager _moneyManage;
        private SceneCameraProxy _cameraProxy;
    
        public Interaction_0x767e_Block(string mediatorName) : base(mediatorName)
        {
        }
    
        public Interaction_0x767e_Block(string mediatorName,BaseView view) : base(mediatorName, view)
        {
        }
    
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x767e.seg/prefab/interaction_0x767e.prefab";
            _bookPageTexturePath = "z_0x767e.seg/texture/bookpage.png";
        }
    
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x767e_Widget>(_interactionTrans);
        
            var pf = _interactionWidget as Interaction_0x767e_Widget;
            _moneyManage = this.AddWidget<FindMoneyManager>(pf.GameManage.transform);
            _moneyManage.FindOutside(_interactionTrans);
            // The dog controller is created after the manager because it is attached to the
            // manager's Dog transform and stored in the manager's dogControl field.
            _moneyManage.dogControl = this.AddWidget<OperateDogControl>(_moneyManage.Dog.transform);
            _moneyManage.dogControl.FindOutside(_interactionTrans);
            _moneyManage.ShowPlaneNav();
            _cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // Not awaited, so the textures arrive later and reach the dog controller only if the
            // block still exists by then.
            InitLightTex();
        
            AppCore.UI.Show(UIs.WndPartitionProgressBar);
            // The progress bar is placed at (-725, 70, 0) and its total comes from the manager's
            // targetCount.
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", new Vector3(-725, 70, 0),"z_0x767e.seg/texture/汉字百.png",_moneyManage.targetCount);
        }
    
        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", 
                new PageItemInfo_0x767e().pageItemInfoDic, _interactionWidget.PageItems);
        }
    
        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x767e.z_0x767e_seg.audio);
            base.GetAudioReady();
        }
    
        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
        }
    
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
            RefSObject.StartCor(StartTalk());
        }
    
        protected override void CommonFinish()
        {
            base.CommonFinish();
            SendNotification("scenecameracmds_disable_prop_camera");
            SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.UI.Close(UIs.WndPartitionProgressBar);
        }
    
        /// <summary>
        /// Loads the two bulb textures one after the other. Destroyed is checked after each await
        /// because the block can be torn down while a load is pending, and the dog controller
        /// receives the textures only when both loaded.
        /// </summary>
        private async void InitLightTex()
        {
            var texA = await LoadLightTex(ResPath.互动0x767e.BulbTexture[0]);
            if (Destroyed) return;
            var texB = await LoadLightTex(ResPath.互动0x767e.BulbTexture[1]);
            if (Destroyed || texA == null || texB == null) return;
            _moneyManage.dogControl.InitLightTex(texA, texB);
        }
    
        private async UniTask<Texture2D> LoadLightTex(string path)
        {
            // Token is passed so the load can be cancelled, and a load that did not finish yields
            // null instead of a texture.
            IRes<Texture2D> result = await AppCore.Res.LoadAsync<Texture2D>(path,Token);
            return !result.IsLoaded ? null : result.Result;
        }

        private IEnumerator StartTalk()
        {
            _moneyManage.InitGame(_cameraProxy.mainCameraWidget.Self_Camera, _cameraProxy.PropCamera, _character);
            // Waits for the intro clip's length plus a 0.6 s pause, then stops the dog's speaking
            // animation.
            yield return Coro.Wait(Audio.Voice.Play("z_0x767e.seg/audio/voice/vxzbai001.ogg", false).Length + 0.6f);
            _moneyManage.dogControl.StopSpeakAnim();
            // The callback is set before SetStartDrag so it is already in place before any drag
            // can complete the game.
            _moneyManage.finishAction = () =>
            {
                RefSObject.StartCor(EndTalk());
            };
            _moneyManage.SetStartDrag();
        }

        private IEnumerator EndTalk()
        {
            // The camera moves to the widget's CameraPoint over 0.7 s, and the 1.3 s wait covers
            // that move plus a 0.6 s pause.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", 
                ((_interactionWidget as Interaction_0x767e_Widget)!).CameraPoint.transform, 0.7f);
            yield return Coro.Wait(1.3f);
            _moneyManage.dogControl.SpeakAnim();
            yield return Coro.Wait(Audio.Voice.Play("z_0x767e.seg/audio/voice/vxzbai002.ogg", false).Length);
            _moneyManage.dogControl.StopSpeakAnim();
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            _moneyManage.PlayDisappearDog();
            yield return Coro.Wait(2);
            Finish();
        }
    }
}
