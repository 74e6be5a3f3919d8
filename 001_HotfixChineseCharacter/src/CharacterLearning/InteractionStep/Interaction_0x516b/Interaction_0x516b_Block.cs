/*
 * Runs one character-learning interaction step. It loads its prefab, ties a widget to the scene
 * camera, and passes facade notifications to that widget: TV button switching, stage changes, drag
 * events from the common option bar, and guide tips. After the base startup, StartInteraction
 * turns the camera to the speaker and plays an intro line. It then moves the camera to the work
 * position and enables the prop camera before the first stage begins. When the widget calls back
 * through the action handed to it in InitWidget, EndTalk plays a closing line, shrinks and hides
 * the old man, and calls Finish. CommonFinish then closes leftover windows and clears guide and
 * camera state.
 */
using Babybus.Evo.Gestures;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using DG.Tweening;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516b
{
    public class Interaction_0x516b_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x516b_Block";
        /// <summary>
        /// Cached in InitWidget; the widget gets its camera from it, and StartTalk enables the prop
        /// camera through it.
        /// </summary>
        private SceneCameraProxy _sceneCameraProxy;
        /// <summary>
        /// Set in InitWidget; most cases in HandleNotices dereference it, so those notices must not
        /// arrive before InitWidget has run.
        /// </summary>
        Interaction_0x516bWidget _interaction_0X516BWidget;
        public Interaction_0x516b_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x516b_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Adds to the inherited _listenNotices after the base call. A name added here without a
        /// matching case below is received but falls to the default branch and is ignored.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("interaction_0x516bcmds_tv_button_liste");
            _listenNotices.Add("interaction_0x516bcmds_enter_to_shaver_step");
            _listenNotices.Add("interaction_0x516bcmds_enter_to_dye_step");
            _listenNotices.Add("interactionstepcmds_down_common_option_item");
            _listenNotices.Add("interactionstepcmds_drag_common_option_item");
            _listenNotices.Add("interactionstepcmds_up_common_option_item");
            _listenNotices.Add("interactionstepcmds_show_common_bar_action");
            _listenNotices.Add("interactionstepcmds_finish_init_common_bar");

            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "interaction_0x516bcmds_tv_button_liste":
                    // args[0] must be a boxed bool, or the cast throws.
                    _interaction_0X516BWidget.TVButtonListenSwitch((bool)args[0]);
                    break;
                case "interaction_0x516bcmds_enter_to_shaver_step":
                    _interaction_0X516BWidget.EnterShaverBreads(); 
                    break;
                case "interaction_0x516bcmds_enter_to_dye_step":
                    _interaction_0X516BWidget.EnterDyeStep();
                    break;
                case "interactionstepcmds_down_common_option_item":
                    // The common option item notices carry the item index in args[1]; the down and
                    // up cases use only that index.
                    _interaction_0X516BWidget.OnDown((int)args[1]);
                    break;
                case "interactionstepcmds_drag_common_option_item":
                    // args[0] is expected to be a DragEvent2D; only its pointer's screen position
                    // is forwarded with the index.
                    DragEvent2D dragEvent2D = args[0] as DragEvent2D;
                    _interaction_0X516BWidget.OnDrag((int)args[1],dragEvent2D.PointerEventData.position);
                    break;
                case "interactionstepcmds_up_common_option_item":
                    _interaction_0X516BWidget.OnDrop((int)args[1]);
                    break;
                case "interactionstepcmds_show_common_bar_action":
                    _interaction_0X516BWidget.InvokeGuideTip(0);
                    break;
                case "interactionstepcmds_finish_init_common_bar":
                    // Forms a handshake: once the common bar reports its init is done, this asks
                    // for it to be shown.
                    AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
                    break;
                default: break;
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x516b.seg/prefab/interaction_0x516b.prefab";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _interaction_0X516BWidget = AddWidget<Interaction_0x516bWidget>(_interactionTrans);
            // The base class reads _interactionWidget in InitPageItem, so it must be set here first.
            _interactionWidget = _interaction_0X516BWidget;
            // CompleteGame is the widget's completion callback, so the widget decides when EndTalk
            // starts.
            _interaction_0X516BWidget.Init(_sceneCameraProxy.mainCameraWidget.Self_Camera,CompleteGame);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the page item timing table together with the widget's page items, so listeners
            // receive both at once.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x516b().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before the base call so that GetAudioReady in the base works from this step's
            // audio type.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x516b.z_0x516b_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();

            _isNeedInteractionCharacter = true;
            // The interaction character is requested and placed at anchored position (-600, 150).
            _interactionCharacterAnchoredPos = new UnityEngine.Vector2(-600, 150);
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            // The camera move takes 0.5 s, and StartTalk's first wait matches it, so the speech
            // starts on arrival.
            SendNotification("scenecameracmds_move_to_point", _interaction_0X516BWidget.CameraPoint.transform,0.5f);
            ChineseCharacterUtility.StartCor(RefSObject,StartTalk());
        }

        IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.5f);
           _interaction_0X516BWidget.OldMan_Animator.SetTrigger("Speak");
            // Waits the clip's length plus a 0.3 s pause; for example, a 2 s clip gives a 2.3 s
            // wait before switching to Idle.
            yield return Coro.Wait(Audio.Voice.Play("z_0x516b.seg/audio/voice/vxzba003.ogg").Length+0.3f);
            _interaction_0X516BWidget.OldMan_Animator.SetTrigger("Idle");
            yield return Coro.Wait(0.3f);
            SendNotification("scenecameracmds_move_to_point", _interaction_0X516BWidget.CameraPos.transform, 0.8f);
            // The wait matches the 0.8 s camera move, so the prop camera and the first stage start
            // only after the camera arrives.
            yield return Coro.Wait(0.8f);
            _sceneCameraProxy.mainCameraWidget.EnablePropCamera();
            _interaction_0X516BWidget.EnterFoamBrush();
        }

        public void CompleteGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction_0X516BWidget.CameraPoint.transform, 0.5f);
            yield return Coro.Wait(0.5f);
            _interaction_0X516BWidget.OldMan_Animator.SetTrigger("Speak");
            // Unlike StartTalk, this wait adds no padding, so the finish effect fires as soon as
            // the clip ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x516b.seg/audio/voice/vxzba002.ogg").Length);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            _interaction_0X516BWidget.OldMan_Animator.SetTrigger("Idle");
            yield return Coro.Wait(0.5f);
              // Scales to zero over 0.5 s with an InBack ease. The tween is linked to OldMan, so
              // DOTween kills it if that object is destroyed.
              _interaction_0X516BWidget.OldManPoint.transform.DOScale(0,0.5f).SetLink(_interaction_0X516BWidget.OldMan).SetEase(Ease.InBack);
            yield return Coro.Wait(0.5f);
            _interaction_0X516BWidget.OldManPoint.SetActive(false);
            yield return Coro.Wait(1f);
            Finish();
        }

        protected override void CommonFinish()
        {
            // AppCore.UI is null-checked before IsShowing, so this step does not depend on the UI
            // system existing.
            if (AppCore.UI != null && AppCore.UI.IsShowing(UIs.WndPlayerInput))
            {
                AppCore.UI.Close(UIs.WndPlayerInput);
            }

            // TV button listening is turned off before the base teardown runs.
            _interaction_0X516BWidget.TVButtonListenSwitch(false);
            base.CommonFinish();
            SendNotification("scenecameracmds_disable_prop_camera");
            _interaction_0X516BWidget.CancelGuideTip();
            // The old man is hidden here as well, whether or not EndTalk got that far.
            _interaction_0X516BWidget.OldManPoint.SetActive(false);

            if (AppCore.UI != null && AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }
        }
    }
}
