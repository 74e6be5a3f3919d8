/*
 * Looks up the pen's scene parts when the widget initialises. The brush effect holder is found
 * under the pen, and the ray point is found at the end of a bone chain under the pen. The pen's
 * own transform serves as both the drag target and the hint target. Each of these is stored in a
 * public read-only property, and the lower-case ones also go into a same-named field before
 * base.InitFinder runs.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x864e
{
    /// <summary>
    /// [脚本功能]
    /// 组件„Interaction_0x864e.seg_„控制脚本。
    /// </summary>
    public partial class PaintPenControl
    {
        protected PaintPenControl(Transform transform) : base(transform) { }

        public GameObject PaintEffectObj { get; private set; }
        public EffectHolder PaintEffect { get; private set; }
        public TrailRenderer PaintEffectTrail { get; private set; }
        public Transform DragTrans { get; private set; }
        public Transform RayPoint { get; private set; }
        public Transform HintTrans { get; private set; }

        #region Base
        protected override void InitFinder()
        {
            PaintEffect = BaseView.FindObject("笔刷特效", transform).GetComponent<EffectHolder>();
            DragTrans = dragTrans = transform;
            // OnDrag projects rayPoint's position to the screen to decide where the pen tip
            // paints, so this path must match the pen model's hierarchy.
            RayPoint = rayPoint = BaseView.FindObject("Point001/Point002/Point003/Bone001/Bone002/射线点", transform).transform;
            HintTrans = hintTrans = transform;
            base.InitFinder();
        }

        public void FindOutside(UnityEngine.Transform outParent)
        {
        }
        #endregion
    }
}
