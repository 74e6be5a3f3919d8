/*
 * Runs a scripted scene in stages. A rabbit appears and voices a worry line, then the learner
 * makes it jump to the carrots by touching the screen, and a happy line and a finish effect close
 * the step. Each stage is a coroutine that starts the next one and stores it in _curCor, so
 * ForceFinish can remove whichever stage is current. The jump itself is handed to
 * JumpToCarrotControl, which calls back OnFinishJump. Screen-touch notices are forwarded to that
 * control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5154;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Video;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5154

{
    // 场景交互逻辑块类定义
    public class Interaction_0x5154_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5154_Block";

        // 初始化逻辑块类
        public Interaction_0x5154_Block(string mediatorName) : base(mediatorName)
        {
        }

        // 初始化逻辑块类
        public Interaction_0x5154_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        // 监听通知，如果有需要监听的通知，可添加在这里
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        // 处理通知，参数分别为通知名和参数数组
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);

            switch (name)
            {
           
                case "screendowncmds_down_screen_event_triggered":
                    
                    // Relies on InitWidget having already created jumpToCarrotCtrl before this
                    // notice arrives.
                    jumpToCarrotCtrl.OnTouchScreen();
                    
                    break;
            }
        }

        public RabbitControl rabbit;
        public JumpToCarrotControl jumpToCarrotCtrl;
        
        // 设置互动的配置信息
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5154.seg/prefab/interaction_0x5154.prefab"; // 互动元素预制体路径
            _bookPageTexturePath = "z_0x5154.seg/texture/bookpage.png"; // 互动用本页贴图路径
        }
        
        private UpdateShadowWidget _updateShadow;
        
        // 该方法可添加一些子组件，例如按钮组件，并对组件的UI画面、交互点之间进行一些关联
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x5154_Widget>(_interactionTrans);
            var widget = _interactionWidget as Interaction_0x5154_Widget;
            // Rabbit and GetCarrot are objects that the widget found by name in its InitFinder.
            rabbit = AddWidget<RabbitControl>(widget.Rabbit.transform);

            jumpToCarrotCtrl = AddWidget<JumpToCarrotControl>(widget.GetCarrot.transform);
            jumpToCarrotCtrl.Init(_character);
           
            //获取兔子头部阴影引用
            var art = widget.Rabbit.transform.GetChild(0);
            // The widget goes on the last child of the rabbit's first child, so reordering those
            // children changes which object it drives.
            _updateShadow = AddWidget<UpdateShadowWidget>(art.GetChild(art.childCount - 1));

            _updateShadow.target = rabbit.NeckTransform;
        }

        // 配置本页物品信息
        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new object[] { new PageItemInfo_0x5154().pageItemInfoDic, _interactionWidget.PageItems });
        }

        // 添加音频注册信息
        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5154.z_0x5154_seg.audio);
            base.GetAudioReady();
        }

        // 初始化互动逻辑
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so this value overrides whatever the base set.
            _isNeedInteractionCharacter = false;
        }

        private CoroutineID _curCor;
        
        // 开始互动，该方法是互动正式开始的方法
        protected override void StartInteraction()
        {
            base.StartInteraction();
            
            SendNotification("scenecameracmds_enable_prop_camera");
         
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            _updateShadow.StartFollow();
            
            rabbit.Show();
           
            yield return Coro.Wait(0.6f);
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, BeforeJump());
        }

        private IEnumerator BeforeJump()
        {
          
            rabbit.PlayWorry();

            // Waits for the clip's length plus 0.4 s, so the jump starts shortly after the voice
            // ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x5154.seg/audio/voice/vxztu001.ogg").Length + 0.4f);

            StartJump();
        }

        private async void StartJump()
        {
            await UI.ShowAsync(UIs.FrmScreenDownCheck);
            
            // The block can be destroyed while the await is pending; returning here keeps it from
            // touching its widgets afterwards.
            if (Destroyed)
                return;
            
            jumpToCarrotCtrl.isNeedGuide = true;
            var cameraProxy = Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME);
            // This overload hands over the main camera, the rabbit and the completion callback;
            // the earlier Init in InitWidget passed only _character.
            jumpToCarrotCtrl.Init(cameraProxy.mainCameraWidget.Self_Camera,rabbit,OnFinishJump);
            jumpToCarrotCtrl.StartInteraction();
        }

        private void OnFinishJump()
        {
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }
        
        private IEnumerator EndTalk()
        {
            // ForceFinish sends this same camera notice, so both ways of ending the step go
            // through it.
            Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            
            _updateShadow.StopFollow();
            
            rabbit.PlayHappy();
            // Waits for the voice plus 0.1 s before the finish-effect notice is sent.
            yield return Coro.Wait(Audio.Voice.Play("z_0x5154.seg/audio/voice/vxztu002.ogg").Length + 0.1f);
            SendNotification("characterlearningcmds_show_finish_effect");
            
            rabbit.PlayIdle();
            yield return Coro.Wait(0.8f);
            rabbit.Hide();
           
            yield return Coro.Wait(0.8f);
            
            
            // Runs 1.6 s after the rabbit switches to idle: 0.8 s before it is hidden and 0.8 s
            // after.
            Finish();
        }


        public override void Finish()
        {
            // Closes the overlay opened in StartJump if it is still showing, then lets the base
            // finish run.
            if (UI.IsShowing(UIs.FrmScreenDownCheck))
            {
                UI.Close(UIs.FrmScreenDownCheck);
            }
            
            base.Finish();
        }

        public override void ForceFinish()
        { 
            Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            
            if (UI.IsShowing(UIs.FrmScreenDownCheck))
            {
                UI.Close(UIs.FrmScreenDownCheck);
            }
            
            // _curCor holds only the latest stage; earlier stages have already ended, because each
            // one finishes by starting the next.
            if(_curCor !=null)
                ChineseCharacterUtility.RemoveCor(_curCor);
            
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
