/*
 * Customises a draggable option for this game: the tilt and held size come from ResetDragParamer,
 * and while the option is dragged its local depth stays fixed at -100.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e2d
{
    public class OptionItem_zhongWidget :OptionItemObjBaseWidget
    {
        private float _dragRotateSize = 1.5f;
        private Vector3 _dragRotate;
        private float _dragPosZ;
        //添加拖动时的旋转参数
        private Vector3 _dragRotateParamer;
        public const string AB = "z_0x4e2d.seg/prefab/optionitem_zhong.prefab";

        /// <summary>
        /// Copies the values from ResetDragParamer, so only values set before Init runs take
        /// effect; the drag depth is fixed at -100.
        /// </summary>
        public override void Init()
        {
            base.Init();
            _downSize = _dragRotateSize;
            _dragRotate = _dragRotateParamer;
            _dragPosZ = -100;
        }

        public void ResetDragParamer(Vector3 rotate ,float size = 1.5f)
        {
            _dragRotateParamer = rotate;
            _dragRotateSize = size;
        }

        /// <summary>
        /// Applies the stored tilt after the base press handling.
        /// </summary>
        public override void DownMethod()
        {
            base.DownMethod();
            transform.localEulerAngles = _dragRotate;
        }

        /// <summary>
        /// Keeps the x and y the base drag produces and forces local z to -100.
        /// </summary>
        public override void DragMethod()
        {
            base.DragMethod();
            transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,_dragPosZ);
        }

        public override void UpMethod()
        {
            base.UpMethod();
        }

        protected OptionItem_zhongWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
