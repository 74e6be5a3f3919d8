/*
 * Drives interaction 0x8db3 as a timed sequence. `InitWidget` builds the boy, the foot-cleaning
 * controller and the bandage interaction, and both controllers share one fluoroscope widget.
 * `StartInteraction` enables the prop camera and starts `StartTalk`. After the boy's voice line,
 * foot cleaning begins. Its finish callback, `OnFinishClean`, starts the bandage interaction,
 * whose own callback runs `EndTalk` and then `Finish`. While bandaging, option release
 * notifications are raycast through the prop camera in `CheckHit` and handed to a bandage
 * controller. `CommonFinish` disables the prop camera again.
 */
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3
{
    public class Interaction_0x8db3_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x8db3_Block";
        
        public LittleBoyControl boyCtrl; //小男孩表情控制器
        public CureFeetWoundController cureFeetCtrl;//修复脚部控制器
        public AdhasiveBandageInteraction adhasiveBandageIns;//贴创可贴控制器
       
        private Camera _popCamera;
        private bool _isTv;

        private bool _isCheckHitResult = true;
        
        public Interaction_0x8db3_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x8db3_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        public override List<string> ListenNotices()
        {
            // The base call fills `_listenNotices` first; the two option notices are added on top
            // of it.
            base.ListenNotices();
            _listenNotices.Add("interactionstepcmds_up_common_option_item");
            _listenNotices.Add("interactionstepcmds_down_common_option_item");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "interactionstepcmds_up_common_option_item":
                    // The up notice is expected to carry the `DragEvent2D` in args[0] and the
                    // option id as an int in args[1]. Any other payload fails at the casts.
                    var item= (DragEvent2D)args[0];
                    // Dragging is switched off on release, so the option can't be grabbed again
                    // while it is checked and moved.
                    item.enabled = false;
                    CheckHit(item.PointerEventData.position, item.gameObject, (int)args[1]);
                    // The no-operation hint is allowed again after release. The down notice turns
                    // it off while an option is held.
                    adhasiveBandageIns.canHint = true;
                    break;
                
                case "interactionstepcmds_down_common_option_item":
                    adhasiveBandageIns.canHint = false;
                    break;
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x8db3.seg/prefab/interaction_0x8db3.prefab";
            _bookPageTexturePath = "z_0x8db3.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            _interactionWidget = AddWidget<Interaction_0x8db3_Widget>(_interactionTrans);
            var res = _interactionWidget as Interaction_0x8db3_Widget;
            
            boyCtrl = AddWidget<LittleBoyControl>(res.Person.transform);
            boyCtrl.Init();

            cureFeetCtrl = AddWidget<CureFeetWoundController>(res.HealingFoot.transform);
            adhasiveBandageIns = AddWidget<AdhasiveBandageInteraction>(res.Bandage.transform);
            // One `FluoroscopyControlWidget` is assigned to both controllers, so they share a
            // single monitor.
            cureFeetCtrl.fluoroscopy = adhasiveBandageIns.fluoroscopy =
                AddWidget<FluoroscopyControlWidget>(res.Fluoroscope.transform);    //荧屏监视器
            cureFeetCtrl.tweezers = AddWidget<TweezersTool>(res.Tweezer.transform);    //镊子
            // This first `Init` passes only the character. `StartTalk` later calls the
            // camera-and-callback overload before starting the cleaning.
            cureFeetCtrl.Init(_character);
            cureFeetCtrl.FindOutside(res.transform);
            
            cureFeetCtrl.bin = AddWidget<Bin>(res.Trashcan.transform);//垃圾桶

            var sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // `CheckHit` raycasts through this prop camera, so `InitWidget` must run before any
            // option is released.
            _popCamera = sceneCameraProxy.mainCameraWidget.Prop_Camera_Camera;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);
            boyCtrl.SetTeeth(false);
            Show(boyCtrl.transform);
            boyCtrl.PlayFeetTalk();
            // Waits for the full length of the voice clip before switching the boy to idle.
            yield return Coro.Wait(Audio.Voice.Play("z_0x8db3.seg/audio/voice/vxzzu002.ogg").Length); //小男孩说话语言
            boyCtrl.PlayFeetIdle();
            yield return Coro.Wait(1);
            var camProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            Camera mainCam = camProxy.mainCameraWidget.Self_Camera;
            cureFeetCtrl.Init(AppCore.UI.uiCamera, mainCam, boyCtrl, OnFinishClean);
            cureFeetCtrl.StartInteraction();
        }

        private async void OnFinishClean()
        {
            boyCtrl.HideCi();
            _isTv = ChineseCharacterUtility.IsTV();
            // The completion callback handed to the bandage interaction starts the closing
            // `EndTalk` sequence.
            adhasiveBandageIns.Init(boyCtrl, () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            });
            await adhasiveBandageIns.StartInteraction();
        }

        private IEnumerator EndTalk()
        {
            boyCtrl.PlayFeetIdle();
            boyCtrl.PlayHealthyIdle();
            // Sends the camera back to its original point; the 0.7 s wait below gives that move
            // time before the celebration.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            yield return Coro.Wait(0.7f);
            boyCtrl.transform.Find("通用开心特效01").GetComponent<EffectHolder>().Show();
            // Waits for the duration that `PlayHappy` returns before the healthy talk starts.
            yield return Coro.Wait(boyCtrl.PlayHappy());
            boyCtrl.PlayHealthyTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x8db3.seg/audio/voice/vxzzu003.ogg").Length);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            boyCtrl.PlayHealthyIdle();
            yield return Coro.Wait(0.35f);
            boyCtrl.Hide();
            // `Finish` runs only after the boy has been hidden.
            Finish();
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            var items = new PageItemInfo_0x8db3();
            // Sends the page-item settings keyed by index together with the widget's `PageItems`.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                items.pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            //语音
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8db3
                .z_0x8db3_seg.audio);

            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // No interaction character is used here. The explanation voice is set only when the
            // proxy reports that this character's interaction is not a reused one.
            _isNeedInteractionCharacter = false;
            var proxy = AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy");
            {
                if (!proxy.CheckIsReuseInteraction(_character))
                {
                    _explainCharacterKey = "z_0x8db3.seg/audio/voice/vxzzu001.ogg";
                }
            }
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // Turns off the prop camera that `StartInteraction` enabled.
            SendNotification("scenecameracmds_disable_prop_camera");
        }

        //实现渐显效果
        private void Show(Transform trans)
        {
            // Scales to 1.8 over 0.5 s; OutBack overshoots slightly before settling.
            trans.DOScale(1.8f, 0.5f).SetEase(Ease.OutBack).SetLink(trans.gameObject);
        }
        
        /// <summary>
         /// 检测碰撞 
         /// </summary>
         /// <param name="screenPos"></param>
         private void CheckHit(Vector2 screenPos,GameObject uiObj,int id)
         {
             // Collects every collider within 100 units along the ray from the prop camera through
             // the release point.
             RaycastHit[] hits = Physics.RaycastAll(_popCamera.ScreenPointToRay(screenPos), 100f);
             if (_isCheckHitResult)
             {
                 foreach (var t in hits)
                 {
                     for (int k = 0; k < adhasiveBandageIns.adhasiveBandageCtrls.Length; k++)
                     {
                         // Looks up a bandage controller by the hit collider's name. A hit counts
                         // only if the name contains "bandage" and a controller is registered
                         // under it.
                         adhasiveBandageIns.adhasiveBandageCtrlsDic.TryGetValue(t.collider.name, out AdhasiveBandageController ctrl);
                         if (t.collider.name.Contains("bandage") && ctrl != null)
                         {
                             AppCore.Facade.SendNotification("interactionstepcmds_set_out_common_option_bar",id);
                             // Renaming the collider to "已贴" stops it from containing "bandage",
                             // so later drops can't match this slot again. The method returns
                             // after the first match.
                             t.collider.name = "已贴";
                             ctrl.RightAction(uiObj);
                             ctrl.isBandage = true;
                             return;
                         }
                     }
                 }

                 // If the drop hit no free bandage, the first controller in the dictionary's
                 // enumeration order whose `isBandage` is false receives the option instead.
                 foreach (var pair in adhasiveBandageIns.adhasiveBandageCtrlsDic)
                 {
                     if (!pair.Value.isBandage)
                     {
                         AppCore.Facade.SendNotification("interactionstepcmds_set_out_common_option_bar",id);
                         pair.Value.transform.GetChild(0).name = "已贴";
                         pair.Value.RightAction(uiObj);
                         // `isBandage` is set here even when `RightAction` found no vessel whose
                         // name matched.
                         pair.Value.isBandage = true;
                         break;
                     }
                 }
             }
         }
    }
}
