/*
 * Runs one interaction step in which the player drags a rope, with the work handed to a
 * LiForceManager. InitWidget builds the step's widget and attaches the force manager to that
 * widget's GameManage object. It also gives the force manager the scene's main camera. The three
 * listened screen notices pass their Vector2 position straight to the manager's rope controller as
 * drag begin, drag and drag end. StartInteraction shows the screen-check UI, turns on the prop
 * camera and runs StartTalk, which starts the game and leaves EndTalk as its finish callback.
 * EndTalk moves the camera, hides the characters and calls Finish, after which CommonFinish undoes
 * the UI, parent and camera changes.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x529b;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x529b
{
    public class Interaction_0x529b_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x529b_Block";
        /// <summary>
        /// Assigned only in InitWidget, and HandleNotices uses it without a null check, so no
        /// screen notice may be handled before InitWidget has run.
        /// </summary>
        private LiForceManager _forceManage;
        private SceneCameraProxy _cameraProxy;
        public Interaction_0x529b_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x529b_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Adds the three screen notices to whatever the base method placed in the shared
        /// _listenNotices list, and returns that same list.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_2d_triggered");
            _listenNotices.Add("screendowncmds_drag_screen_event_2d_triggered");
            _listenNotices.Add("screendowncmds_enddrag_screen_event_2d_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, params object[] args)
        {
            base.HandleNotices(name, args);
            // Each of these notices is expected to carry a Vector2 screen position in args[0]; any
            // other value type makes the cast throw.
            if (name == "screendowncmds_down_screen_event_2d_triggered")
            {
                Vector2 pos = (Vector2)args[0];
                _forceManage.liRopeController.OnDragBegin(pos);
            }
            else if (name == "screendowncmds_drag_screen_event_2d_triggered")
            {
                Vector2 pos = (Vector2)args[0];
                _forceManage.liRopeController.OnDrag(pos);
            }
            else if (name == "screendowncmds_enddrag_screen_event_2d_triggered")
            {
                Vector2 pos = (Vector2)args[0];
                _forceManage.liRopeController.OnDragEnd(pos);
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x529b.seg/prefab/interaction_0x529b.prefab";
            _bookPageTexturePath = "z_0x529b.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x529b_Widget>(_interactionTrans);
            // Depends on the widget added on the line before, because the force manager is
            // attached under that widget's GameManage object.
            _forceManage = AddWidget<LiForceManager>(((Interaction_0x529b_Widget)_interactionWidget).GameManage.transform);
            _cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // FindOutside is given the interaction root and runs before Init, which receives the
            // main camera's Camera and the learned character.
            _forceManage.FindOutside(_interactionWidget.transform);
            _forceManage.Init(_cameraProxy.mainCameraWidget.Self_Camera, _character);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the one-entry item table from PageItemInfo_0x529b together with the widget's
            // PageItems, so they can be matched up.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new object[]
                {
                    new PageItemInfo_0x529b().pageItemInfoDic, _interactionWidget.PageItems
                });
        }

        protected override void GetAudioReady()
        {
            // Set before the base method is called, so the audio type is already in place when
            // base.GetAudioReady runs.
            _audioType = typeof(z_0x529b_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Cleared after the base call, so whatever the base initialisation does, the flag ends
            // up false for this step.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // Checks AppCore.UI for null before asking it anything, and only closes the
            // screen-check UI if it is still showing.
            if (AppCore.UI != null && AppCore.UI.IsShowing(UIs.FrmScreenDownCheck))
            {
                AppCore.UI.Close(UIs.FrmScreenDownCheck);
            }

            _forceManage.ResetParent();
            SendNotification("scenecameracmds_disable_prop_camera");
        }

        /// <summary>
        /// Pauses 0.3 s, plays the talk animation for the length of the voice clip, switches to
        /// idle and pauses 0.3 s more. With a 2.5 s clip the game starts about 3.1 s in.
        /// </summary>
        IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.3f);
            _forceManage.PlayMainRoleTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x529b.seg/audio/voice/vxzli001.ogg").Length);
            _forceManage.PlayMainRoleIdle();
            yield return Coro.Wait(0.3f);
            // Assigned before StartGame, so the callback is already in place however soon the game
            // finishes.
            _forceManage.finishAction = () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            };
            _forceManage.StartGame();
        }

        /// <summary>
        /// Sends the camera to CameraPoint over 0.3 s, hides the characters 0.6 s in, and calls
        /// Finish 1.1 s after that, about 1.7 s in total.
        /// </summary>
        IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",
                new object[] { ((Interaction_0x529b_Widget)_interactionWidget).CameraPoint.transform, 0.3f });
            yield return Coro.Wait(0.6f);
            _forceManage.HideAllCharacter();
            yield return Coro.Wait(1.1f);
            Finish();
        }
    }
}
