/*
 * Resolves the scene objects the flower-in-vase step needs. InitFinder first runs the base lookup,
 * then finds each object by its path under this widget's transform: the drag area, the camera
 * target, the vase, its pre-put and pick positions, and the success effect. Every path except the
 * drag area and effect is dereferenced with .transform.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public partial class PutFlowerInVaseControl
    {
        protected PutFlowerInVaseControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            DragAreaObj = BaseView.FindObject("花瓶/Quad", this.transform);
            CameraPosTF = BaseView.FindObject("CameraPos (2)", this.transform).transform;
            VaseTF = BaseView.FindObject("花瓶", this.transform).transform;
            VasePrePutPos = BaseView.FindObject("花瓶/PrePutPos", this.transform).transform;
            VasePickPosTF = BaseView.FindObject("PosParent/花瓶位置", this.transform).transform;
            PutFlowerEF = BaseView.FindObject("花瓶/新汉字-新字教学-第16课道具-花瓶01/插花成功反馈特效", this.transform);
        }
    }
}
