/*
 * Runs the sewing stage by wrapping a NeedleController on its needle child. Init creates and
 * prepares the needle controller and stores the finish callback. StartInteraction arms the
 * controller and, on TV, binds the remote's Enter button to stand in for a drag. When the needle
 * finishes, OnSewUpFinish unbinds the button and passes completion on to the widget.
 */
using System;
using Babybus.Evo.RemoteControl;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5e03
{
    public class SewUpStep : BaseWidgetWithSObject
    {
        public Animator SewUpAnim { get; private set; }
        
        public GameObject SewUpGO { get; private set; }
        
        public Transform Needle { get; private set; }

        public NeedleController needleCtrl;

        private Action _sewUpFinish;
        private GameObject _characterEffect;
        private bool _isTv;

        protected SewUpStep(Transform transform) : base(transform)
        {
        }

        public void Init(GameObject characterEffect,Action sewUpFinish)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _characterEffect = characterEffect;
            needleCtrl = AddWidget<NeedleController>(Needle);
            // The needle finds its thread and animator under this step's parent. PreInit freezes
            // the animator and records TV mode before any input arrives.
            needleCtrl.FindOutside(transform.parent);
            needleCtrl.PreInit();
            _sewUpFinish = sewUpFinish;
        }

        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add(nameof(RemoteControlManager.HandlePress), OnPressEnterButton);
        }

        /// <summary>
        /// Ignored unless the default remote manifest is active. Enter counts only while the needle
        /// collider is enabled, so presses during the stitch animation do nothing. It then calls
        /// OnDrag and OnEndDrag with null, which NeedleController handles in TV mode without
        /// reading the event.
        /// </summary>
        private void OnPressEnterButton(object o)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            var enter = (RemoteControlButton) o;

            if (enter == RemoteControlButton.Enter && needleCtrl.Col.enabled)
            {
                needleCtrl.OnDrag(null);
                needleCtrl.OnEndDrag(null);
            }
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove(nameof(RemoteControlManager.HandlePress), OnPressEnterButton);
        }

        public void StartInteraction(Action showClothEffect)
        {
            needleCtrl.Init(_characterEffect,OnSewUpFinish, showClothEffect);
            if (_isTv)
            {
                BindTvButton();
            }
        }
        
        private void OnSewUpFinish()
        {
            // Unbinds the remote before reporting completion. OnDispose also unbinds, which covers
            // disposal before the stitches are done.
            UnBindTvButton();
            _sewUpFinish?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            UnBindTvButton();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The needle is a child of this step, while the cloth and its animator are looked up
            // under the parent.
            Needle = BaseView.FindObject("针", transform).transform;
            SewUpAnim = BaseView.FindObject("布/汉字新字教学@针线布_NOani_0", transform.parent).GetComponent<Animator>();
            SewUpGO = BaseView.FindObject("布", transform.parent);
        }

        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
