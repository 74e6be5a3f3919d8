/*
 * Draggable option item that tilts and lifts itself while held and passes its index to the down
 * and up callbacks given to Init.
 */
using System;
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77db
{
    public class MaoOptionItem_Widget : OptionItemObjBaseWidget
    {
        private Action<int> _downAction;
        private Action<int> _upAction;
        private int _index;
        private Vector3 _dragRotate;
        private float _targetZ;


        public const string AB = null;

        protected MaoOptionItem_Widget(Transform transform) : base(transform)
        {
        }

        public void Init(Action<int> downAction, Action<int> upAction, int index)
        {
            base.Init();
            _targetZ = -30;
            _downAction = downAction;
            _upAction = upAction;
            _index = index;
            // Inherited size factor while pressed: 1320 / 1000f is 1.32, whereas integer division
            // would give 1.
            _downSize = 1320 / 1000f;
            _dragRotate = new Vector3(0, 0, -15);
        }

        public override void DownMethod()
        {
            base.DownMethod();
            // Pressing tilts the item to -15 degrees about z and sets its local z to -30 before
            // the callback runs.
            transform.localEulerAngles = _dragRotate;
            transform.SetLocalZ(_targetZ);
            _downAction?.Invoke(_index);
        }

        public override void DragMethod()
        {
            base.DragMethod();
        }

        public override void UpMethod()
        {
            base.UpMethod();
            // Release restores local z to 0 but does not undo the tilt set in DownMethod.
            transform.SetLocalZ(0);
            _upAction?.Invoke(_index);
        }
    }
}
