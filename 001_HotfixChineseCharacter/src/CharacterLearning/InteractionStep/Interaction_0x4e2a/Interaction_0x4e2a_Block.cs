/*
 * Runs one character-learning interaction step. InitWidget finds the main scene camera and creates
 * the step widget, then loads a dark texture in the background before initializing the widget with
 * it, the current character and CompleteGame. StartInteraction switches to the prop camera and
 * starts StartTalk, which shows the progress bar, plays the intro voice, drives the rabbit
 * animator, registers screen-down events and only then sets the widget's isStartGame. Screen-down
 * notices go to the widget's DownEvent. CompleteGame starts EndTalk, which leads to Finish, and
 * CommonFinish closes what StartTalk opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e2a
{
    public class Interaction_0x4e2a_Block : InteractionBaseBlock
    {
        public const string NAME = nameof(Interaction_0x4e2a_Block);
        private Interaction_0x4e2a_Widget _interaction_0X4E2A_Widget;
        private SceneCameraProxy _sceneCameraProxy;
        private UnityEngine.Camera _mainCam;
        
        public Interaction_0x4e2a_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x4e2a_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Calls base first and ignores its return value, then appends to the shared _listenNotices
        /// list and returns that same list.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add(ScreenDownCmds.DOWN_SCREEN_EVENT_TRIGGERED);
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args) 
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case ScreenDownCmds.DOWN_SCREEN_EVENT_TRIGGERED:
                    _interaction_0X4E2A_Widget.DownEvent();
                    break;
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e2a.seg/prefab/interaction_0x4e2a.prefab";
            _bookPageTexturePath = "z_0x4e2a.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>(nameof(SceneCameraProxy));
            _mainCam = _sceneCameraProxy.mainCameraWidget.Self_Camera;
            _interaction_0X4E2A_Widget = AddWidget<Interaction_0x4e2a_Widget>(_interactionTrans);
            // _interactionWidget must be set before InitPageItem reads _interactionWidget.PageItems.
            _interactionWidget = _interaction_0X4E2A_Widget;
            // The call is not awaited, so InitWidget returns before the widget's Init runs.
            GetTextureAndInit();
        }

        /// <summary>
        /// Loads with Token and checks Destroyed after the await, so a step closed during the load
        /// never initializes its widget.
        /// </summary>
        async void GetTextureAndInit()
        {
            string bgPath = "z_0x4e2a.seg/texture/darktex.png";
            var darkTex = await AppCore.Res.LoadAsync<UnityEngine.Texture2D>(bgPath, Token);
            //防止出现打开界面后快速关闭
            if (Destroyed)
                return;
            // CompleteGame is passed as the callback that starts the ending sequence.
            _interaction_0X4E2A_Widget.Init(darkTex.Result,_character, CompleteGame);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            PageItemInfo_0x4e2a pageItemInfo_0X4E2A = new PageItemInfo_0x4e2a();
            // Sends the dictionary built by the PageItemInfo_0x4e2a constructor together with the
            // widget's page items.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE,pageItemInfo_0X4E2A.pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before the base call, so base code that runs in that call sees this step's audio
            // type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e2a.z_0x4e2a_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so any value the base assigns is overwritten.
            _isNeedInteractionCharacter = false;
        }
        
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            SendNotification(SceneCameraCmds.MOVE_TO_POINT, _interaction_0X4E2A_Widget.CameraPoint.transform, 0.5f);
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }
        
        /// <summary>
        /// Timeline: 0.6 wait, the voice length plus 0.3, then 0.3 more and 0.5 at the end; with a
        /// 2.0 clip isStartGame turns true after 3.7. ShowUI is not awaited, so the progress bar
        /// may appear during the first wait.
        /// </summary>
        IEnumerator StartTalk()
        {
            ShowUI();
            yield return Coro.Wait(0.6f);
            _interaction_0X4E2A_Widget.InitGameParameter();
            _interaction_0X4E2A_Widget.Rabbit_Animator.SetTrigger("Speak");
            _interaction_0X4E2A_Widget.Rabbit_Animator.SetBool("InterationIdle", false);
            _interaction_0X4E2A_Widget.Rabbit_Animator.SetBool("Idle", false);
            // The wait is the returned clip's Length plus 0.3, so the rabbit stays in Speak until
            // the voice ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e2a.seg/audio/voice/vxzge001.ogg").Length + 0.3f);
            yield return Coro.Wait(0.3f);
            _interaction_0X4E2A_Widget.ResetGameParameter();
            _interaction_0X4E2A_Widget.Rabbit_Animator.SetBool("Idle", false);
            _interaction_0X4E2A_Widget.Rabbit_Animator.SetBool("InterationIdle", true);
            _interaction_0X4E2A_Widget.IsShowMushroom(true);
            AppCore.UI.Show(UIs.WndGuide);
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            AppCore.Facade.SendNotification(ScreenDownCmds.REGISTER_DOWN_SCREEN_EVENT);
            AppCore.Facade.SendNotification(ScreenDownCmds.REGISTER_DOWN_SCREEN_EVENT_TV_ENTER);
            yield return Coro.Wait(0.5f);
            // Set last, after the guide and screen-down UI are shown and the events are
            // registered.
            _interaction_0X4E2A_Widget.isStartGame = true;
            SendNotification(GuideCmds.SHOW_CLICK_GUIDE,_interaction_0X4E2A_Widget.GuidePos.transform.position);
        }

        async void ShowUI()
        {
            await AppCore.UI.ShowAsync(UIs.WndNormalBarWithoutIcon);
            // The init notice is sent before the show notice, and only after the bar window has
            // finished opening.
            AppCore.Facade.SendNotification("interactionstepcmds_init_normal_progress_without_icon",
                _interaction_0X4E2A_Widget.Busket.transform, 10, 0.8f, new UnityEngine.Vector3(0, 1.5f, 0));
            AppCore.Facade.SendNotification("interactionstepcmds_show_normal_progress_without_icon");
        }

        void CompleteGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        System.Collections.IEnumerator EndTalk()
        {
            // Waits for the closing voice plus 0.3, switches the rabbit back to Idle, shows the
            // finish effect and then calls Finish one second later.
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e2a.seg/audio/voice/vxzge002.ogg").Length + 0.3f);
            _interaction_0X4E2A_Widget.Rabbit_Animator.SetBool("Idle", true);
            _interaction_0X4E2A_Widget.Rabbit_Animator.SetBool("InterationIdle", false);
            AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            yield return Coro.Wait(1.0f);
            Finish();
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
            // Closes the two windows opened during the step, turns off the prop camera enabled in
            // StartInteraction, and disables the widget.
            base.CommonFinish();
            AppCore.UI.Close(UIs.WndNormalBarWithoutIcon);
            SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            _interaction_0X4E2A_Widget.OnDisable();
        }
    }
}
