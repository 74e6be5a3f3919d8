/*
 * Sets up a draggable candy or stick option for the 0x652f interaction. It enlarges to 1.5 when
 * pressed, tilts to -45 degrees about Z on press, and is pushed to local Z -250 on every drag
 * update.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x652f
{
    /// <summary>
    /// Interaction_0x652f 的选项物体组件
    /// </summary>
    public class CandyStick_OptionItemWidget : OptionItemObjBaseWidget
    {
        private Vector3 _dragRotate;
        private float _dragPosZ;
        public const string AB = "z_0x652f.seg/prefab/candystick_optionitem.prefab";

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            base.Init();
            // Replaces whatever size the base Init set, so it must stay after base.Init().
            _downSize = 1.5f;
            _dragPosZ = -250f;
            _dragRotate = new Vector3(0f, 0f, -45f);
        }

        public override void DownMethod()
        {
            base.DownMethod();
            transform.localEulerAngles = _dragRotate;
        }

        public override void DragMethod()
        {
            base.DragMethod();
            // Keeps the x and y the base drag step just set and overrides only depth.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, _dragPosZ);
        }

        protected CandyStick_OptionItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
