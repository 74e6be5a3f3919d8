/*
 * Runs the swallow game for one character and the gift reveal after it. Init gives the character
 * to the hole and wires OnFinishSwallow and a fall sound into the drag control; it must come
 * before StartInteraction, which uses the stored box. StartInteraction moves the camera to this
 * object's camera point over 0.7 s, sends the box down and starts dragging after the same 0.7 s.
 * Once every item has fallen, PlayFinish moves the camera back, parks and shrinks the hole, opens
 * the box, shows the gifts and calls the finish callback.
 */
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91cc
{
    public class BoxSwallowAllControl : BaseWidgetWithSObject
    {
        public Transform OriCameraPoint { get; private set; }
        public Transform CameraPoint { get; private set; }

        public DragHoleSwallowAllControlBase dragHoleControl;

        private BoxForGiftControl _box;
        private Action _finish;

        protected BoxSwallowAllControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            dragHoleControl = AddWidget<DragHoleSwallowAllControlBase>(transform);

            FindOutside(transform.parent);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("相机点", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            OriCameraPoint = BaseView.FindObject("CameraPoint", outParent).transform;
        }

        public void Init(string character, BoxForGiftControl box, Action finish)
        {
            _box = box;
            _finish = finish;
            dragHoleControl.hole.LoadCharacter(character);
            dragHoleControl.Init(OnFinishSwallow, () =>
            {
                Audio.Sound.Play("z_0x91cc.seg/audio/sound/sfxcgxzli08401.ogg", false);
            }, "z_0x91cc.seg/audio/voice/vxzli003.ogg");
        }

        public void ForceQuit()
        {
            // Only sets a flag that the drag control reads when an item falls. Items landing
            // afterwards are ignored, so the finish path is not reached through falls.
            dragHoleControl.isForceQuit = true;
        }

        public void StartInteraction()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.7f);
            _box.GoDown();
            dragHoleControl.StartInteraction(0.7f);
        }

        private void OnFinishSwallow()
        {
            ChineseCharacterUtility.StartCor(RefSObject, PlayFinish());
        }

        /// <summary>
        /// The fixed waits before the gift voice add up to 1.8 s: 0.5 for the camera, 0.5 for the
        /// hole move, then 0.4 and 0.4 around the box opening. The length of the voice clip sets
        /// the wait after that.
        /// </summary>
        private IEnumerator PlayFinish()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", OriCameraPoint, 0.5f);
            yield return Coro.Wait(0.5f);
            dragHoleControl.MoveToEndPos();
            yield return Coro.Wait(0.5f);
            dragHoleControl.ScaleHole(0, 0.3f);
            _box.PlayOut();
            yield return Coro.Wait(0.4f);
            _box.SetOutBoxObjLayer();
            yield return Coro.Wait(0.4f);
            _box.ShowGifts();
            yield return Coro.Wait(Audio.Voice.Play("z_0x91cc.seg/audio/voice/vxzli002.ogg", false).Length);
            _box.ChangeBackLayer();
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(0.5f);
            // The finish callback runs before the open effect is hidden.
            _finish.Invoke();
            _box.HideGiftEffect();
        }
    }
}
